/*
 * Callback contract taking a socket action name and its string data, returning a bool.
 */
namespace Cyrafen.Net
{
    public interface IReceiveHandle
    {
        bool SocketDataCallback(string action, string data);
    }
}
