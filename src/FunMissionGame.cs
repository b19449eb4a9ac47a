using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base for fun modes; every hook is empty except the neon animations, so a mode overrides only
/// what it uses.
/// </summary>
public class FunMissionGame : MonoBehaviour
{
    [SerializeField]
    public GameObject Neon;

    private void Start()
    {
    }

    public virtual void Reset(int number, List<string> List)
    {
    }

    public virtual void Reset(int number, List<int> List)
    {
    }

    public virtual void Reset(int safe)
    {
    }

    public virtual void Hit(string area, int gThrow)
    {
    }

    public virtual void Hit(int score, int gThrow, int hitscore = 0)
    {
    }

    public virtual void RoundChange(int round)
    {
    }

    public virtual void Clear()
    {
        // Modes without a neon sign skip the animation.
        if (Neon == null)
        {
            return;
        }

        // Plays from normalized time 0 on layer 0, so repeated clears restart the animation from
        // the start.
        Neon.GetComponent<Animator>().Play(Animator.StringToHash("TimeBoardAnimation"), 0, 0f);
    }

    public virtual void Miss()
    {
    }

    public virtual void Ending()
    {
        if (Neon == null)
        {
            return;
        }

        Neon.GetComponent<Animator>().Play(Animator.StringToHash("TimeBoardAnimationLoop"), 0, 0f);
    }
}
