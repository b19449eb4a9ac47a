using System.Collections.Generic;
using UnityEngine;
using DRAVOVIA.Game.UI.Condition;
using DRAVOVIA.Game.Condition;

/// <summary>
/// Base for every mission panel. The GUI controller calls Reset, Hit, Clear and Miss on whichever
/// one is active.
/// Every hook is empty except the neon animations and Miss's fade, so a mode overrides only
/// what it uses.
/// </summary>
public class FunMissionGame : MonoBehaviour
{
    [SerializeField]
    public GameObject Neon;

    protected FunMissionGameController mGameCtl;
    protected FunMissionGUIController mGUIController;
    protected bool mstart;

    void Awake() {
    }
    /// <summary>
    /// Looks up controllers by tag. A missing tagged object leaves that reference null.
    /// </summary>
    protected virtual void Start() {
        GameObject obj;

        obj = GameObject.FindGameObjectWithTag("GameController");
        if (obj)
            mGameCtl = obj.GetComponent<FunMissionGameController>();


        obj = GameObject.FindGameObjectWithTag("GUIController");
        if (obj)
            mGUIController = obj.GetComponent<FunMissionGUIController>();
        mstart = true;

    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Many Reset overloads exist so each mission picks the parameter set it needs. The defaults do
    /// nothing.
    /// </summary>
    public virtual void Reset(int number, List<string> List)
    {
    }

    public virtual void Reset(int number, List<int> List)
    {
    }

    public virtual void Reset(int safe)
    {
    }
    public virtual void Reset(int Halfpoint, int times1, int times2, int number1, int number2, int number3, int CLineNumber, int ALineNumber) {

    }
    public virtual void Reset(int number, AwardMode awardMode) {

    }
    public virtual void Reset(int number, string target1, string target2) {

    }
    public virtual void Reset(int number, Vector2 boss, int number1, int number2, int number3, int CLineNumber, int ALineNumber) {

    }
    public virtual void Refresh(int number) {

    }
    public virtual void Reset(int number, string List) {

    }

    /// <summary>
    /// Hit the specified area and gThrow.
    /// </summary>
    /// <param name="area">Area.</param>
    /// <param name="gThrow">G throw.</param>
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

    /// <summary>
    /// Fades the panel by enabling its first child TweenAlpha. It needs a UIWidget on this object
    /// and a TweenAlpha below it.
    /// </summary>
    public virtual void Miss() {
        this.GetComponent<UIWidget>().GetComponentInChildren<TweenAlpha>().enabled = true;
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