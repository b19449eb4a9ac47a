using UnityEngine;
using DRAVOVIA.Game.UI.Condition;
using DRAVOVIA.Game.Condition;

/// <summary>
/// Base for every mission panel. The GUI controller calls Reset, Hit, Clear and Miss on whichever
/// one is active.
/// </summary>
public class FunMissionGame : MonoBehaviour {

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
    public virtual void Reset(int Halfpoint) {
    }
    public virtual void Reset(int Halfpoint, int times1, int times2, int number1, int number2, int number3, int CLineNumber, int ALineNumber) {

    }
    public virtual void Reset(int number, AwardMode awardMode) {

    }
    public virtual void Reset(int number, string target1, string target2) {

    }
    public virtual void Reset(int number, Vector2 boss, int number1, int number2, int number3, int CLineNumber, int ALineNumber) {

    }
    public virtual void Reset(int number) {

    }
    public virtual void Refresh(int number) {

    }
    public virtual void Reset(int number, System.Collections.Generic.List<string> List) {

    }
    public virtual void Reset(int number, string List) {

    }

    /// <summary>
    /// Hit the specified area and gThrow.
    /// </summary>
    /// <param name="area">Area.</param>
    /// <param name="gThrow">G throw.</param>
    public virtual void Hit(string area, int gThrow) {

    }

    public virtual void Clear() {
    }
    /// <summary>
    /// Fades the panel by enabling its first child TweenAlpha. It needs a UIWidget on this object
    /// and a TweenAlpha below it.
    /// </summary>
    public virtual void Miss() {
        this.GetComponent<UIWidget>().GetComponentInChildren<TweenAlpha>().enabled = true;
    }

}
