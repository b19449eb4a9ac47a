/*
 * Tracks when a piece of network data goes stale, by an expiry time and an optional use count;
 * verify() returns true once the count reaches 0 or the time has passed.
 */
using System;

public abstract class BaseNetData
{
    protected BaseNetData()
    {

    }

    public DateTime ExpireTime
    {
        get; protected set;
    }

    public int LimitCount
    {
        get; protected set;
    }

    /// <summary>
    /// Defaults to a five-second lifetime with -1, meaning no count limit.
    /// </summary>
    public void init()
    {
        init(5, -1);
    }

    public void init(int exprieSeconds, int count)
    {
        ExpireTime = DateTime.Now.AddSeconds(exprieSeconds);
        LimitCount = count;
    }

    public void reload()
    {
        ExpireTime = DateTime.Now;
    }

    /// <summary>
    /// The count drops before the time check, so with LimitCount 1 the first call returns false (if
    /// not expired) and the next returns true.
    /// </summary>
    public bool verify()
    {
        if(LimitCount == 0)
        {
            return true;
        }
        if(LimitCount != -1)
        {
            LimitCount--;
        }
        if(DateTime.Now > ExpireTime)
        {
            return true;
        }
        return false;
    }
}
