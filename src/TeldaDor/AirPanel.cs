/*
 * Base class for NGUI panels that shows and hides a GameObject, optionally animated with iTween
 * slides, fades or zooms, and takes configuration data through OpenWith. Opening places the panel
 * or runs _OpenAction, opens _TipPage and, with _AutoDismiss set, starts a timer that jumps or
 * closes. Closing clears inputs, then either hides at once or runs _CloseAction, whose completion
 * callback hides the panel and jumps to _PageAfterDismiss. Hiding through Opened with
 * DestroyAfterClose set stops coroutines and invokes and passes the panel to GM.PM.ReleasePage.
 */
using UnityEngine;
using System;
using System.Collections;

namespace TeldaDor
{


    /// <summary>
    /// MyPanel
    /// </summary>
    public class AirPanel : MonoBehaviour
    {

        /// <summary>
        /// Holds the object OpenWith last received; CleanAllInput resets it to null.
        /// </summary>
        private object _Configurs;

        /// <summary>
        /// Whether this panel is display or not
        /// </summary>
        public bool Opened {
            set {
                // Activation makes Unity call OnEnable again, so subclass setup in OnEnable reruns
                // on each open.
                NGUITools.SetActive(this.gameObject, value);

                // Release happens only when hiding and only for panels flagged DestroyAfterClose,
                // whether the hide comes from Close or from the end of a close animation.
                if (DestroyAfterClose && !value)
                {
                    this.StopAllCoroutines();
                    this.CancelInvoke();
                    GM.PM.ReleasePage(this);
                }
            }
            get
            {
                // activeSelf ignores parent objects, so a panel under an inactive parent still
                // reads as opened.
                return this.gameObject.activeSelf;
            }
        }

        /// <summary>
        /// In values animate the panel into place and Out values move it away; None means no
        /// animation, handled by OpenWith and Close rather than RunAciton.
        /// </summary>
        public enum ActionType
        {
            None, RightIn, RightOut, LeftIn, LeftOut,
            UpIn, UpOut, DownIn, DownOut, FadeIn, FadeOut,ZoomIn,ZoomOut
        };

        /// <summary>
        /// Pairs a movement kind with its easing; being serializable lets Unity store both on the
        /// panel.
        /// </summary>
        [Serializable]
        public class AniAciton
        {
            public ActionType actionType;
            public iTween.EaseType easeType = iTween.EaseType.linear;

        };
        /// <summary>
        /// Panel Configurs data
        /// </summary>
        public object Configurs
        {
            set {
                this._Configurs = value;        
            }
            get {
                return this._Configurs;
            }
        }

        /// <summary>
        /// Panel Configurs Data == Hashtable
        /// </summary>
        public Hashtable ConfigursInHash {
            get {
                // Throws InvalidCastException unless the stored data is a Hashtable; null stays
                // null.
                return (Hashtable)this._Configurs;
            }
        }
       
        /// <summary>
        /// Is this panel be first opend page
        /// </summary>
        public bool _IsStartPage = false;

        /// <summary>
        /// Whether close the panel automatically after the delay time
        /// </summary>
        public bool _AutoDismiss = false;
        /// <summary>
        /// Whether clean the panel input after close
        /// </summary>
        public bool _AutoCleanInput = true;
        /// <summary>
        /// The time before close the panel automaticly
        /// </summary>
        public float _DelayTime = 1f;
        /// <summary>
        /// The time of panel open and close action
        /// </summary>
        public float _ActionTime = 0.3f;
        /// <summary>
        /// the tip panel opened together with this panel
        /// </summary>
        public AirPanel _TipPage;
        /// <summary>
        /// the new panel need to be opened after close current panel
        /// </summary>
        public GameObject _PageAfterDismiss;

        /// <summary>
        /// The open action
        /// </summary>
        public AniAciton _OpenAction;
        /// <summary>
        /// The close action
        /// </summary>
        public AniAciton _CloseAction;

        /// <summary>
        /// Whether destroy the panel from memory or just close it
        /// </summary>
        public bool DestroyAfterClose;

        private Transform mTrans;

        protected virtual void OnEnable()
        {
            // Start pages register themselves as current each time they become active, not only on
            // first load.
            if(_IsStartPage)
            {
                GM.PM._Current_Panel = this;
            }
        }

        protected virtual void Update()
        {
            
        }


        /// <summary>
        ///  This interface will be called after the back button on page was clicked
        /// </summary>
        public virtual void GoBack()
        {
   
        }

        public Transform cachedTransform
        {
            get
            {
                if (this.mTrans == null) this.mTrans = this.transform;
                return this.mTrans;
            }
        }

        private void RunAciton(AniAciton action)
        {
            // In actions first put the panel 5000 units off screen, at alpha zero or at scale
            // zero, activate it, then tween back to the origin, alpha one or scale one; Out
            // actions only tween away and rely on OnActionCompleted to hide the panel.
            switch (action.actionType)
            {
                case ActionType.DownIn:
                    this.cachedTransform.localPosition = new Vector3(0,-5000,0);
                    Opened = true;
                    iTween.MoveTo(this.gameObject,
                        iTween.Hash("position", Vector3.zero, "time", _ActionTime, "islocal", true, "easetype",action.easeType));
                    break;
                case ActionType.DownOut:
                    iTween.MoveTo(this.gameObject,
                      iTween.Hash("position", new Vector3(0, -5000, 0), "time", _ActionTime, "islocal", true, "oncomplete", "OnActionCompleted", "easetype", action.easeType));
                    break;
                case ActionType.UpIn:
                    this.cachedTransform.localPosition = new Vector3(0, 5000, 0);
                    Opened = true;
                    iTween.MoveTo(this.gameObject,
                        iTween.Hash("position", Vector3.zero, "time", _ActionTime, "islocal", true, "easetype", action.easeType));
                    break;
                case ActionType.UpOut:
                    iTween.MoveTo(this.gameObject,
                      iTween.Hash("position", new Vector3(0, 5000, 0), "time", _ActionTime, "islocal", true, "easetype", action.easeType, "oncomplete", "OnActionCompleted"));
                    break;
                case ActionType.LeftIn:
                    this.cachedTransform.localPosition = new Vector3(-5000, 0, 0);
                    Opened = true;
                    iTween.MoveTo(this.gameObject,
                        iTween.Hash("position", Vector3.zero, "time", _ActionTime, "islocal", true, "easetype", action.easeType));
                    break;
                case ActionType.LeftOut:
                    iTween.MoveTo(this.gameObject,
                      iTween.Hash("position", new Vector3(-5000,  0, 0), "time", _ActionTime, "islocal", true, "easetype", action.easeType, "oncomplete", "OnActionCompleted"));
                    break;
                case ActionType.RightIn:
                    this.cachedTransform.localPosition = new Vector3(5000, 0, 0);
                    Opened = true;
                    iTween.MoveTo(this.gameObject,
                        iTween.Hash("position", Vector3.zero, "time", _ActionTime, "islocal", true, "easetype", action.easeType));
                    break;
                case ActionType.RightOut:
                    iTween.MoveTo(this.gameObject,
                      iTween.Hash("position", new Vector3(5000, 0, 0), "time", _ActionTime, "islocal", true, "easetype", action.easeType,  "oncomplete", "OnActionCompleted"));
                    break;
                case ActionType.FadeIn:
                    this.GetComponent<UIPanel>().alpha = 0f;
                    Opened = true;
                    // ValueTo feeds values from 0 to 1 into OnActionFadeUpdate, which writes them
                    // to the UIPanel's alpha, so fading needs a UIPanel on this object.
                    iTween.ValueTo(this.gameObject,
                        iTween.Hash("onupdate", "OnActionFadeUpdate", "from", 0, "to", 1, "time", _ActionTime, "easetype", action.easeType));
                    break;
                case ActionType.FadeOut:
                    iTween.ValueTo(this.gameObject,
                        iTween.Hash("onupdate", "OnActionFadeUpdate", "from", 1, "to",0, "time", _ActionTime, "easetype", action.easeType, "oncomplete", "OnActionCompleted"));
                    break;
                case ActionType.ZoomIn:
                    Opened = true;
                    this.cachedTransform.localScale = Vector3.zero;
                    iTween.ScaleTo(this.gameObject,
                        iTween.Hash("scale", Vector3.one, "time", _ActionTime, "easetype", action.easeType));
                    break;
                case ActionType.ZoomOut:
                    iTween.ScaleTo(this.gameObject,
                      iTween.Hash("scale", Vector3.zero, "time", _ActionTime, "easetype", action.easeType,  "oncomplete", "OnActionCompleted"));
                    break;
            }
        }


        void OnActionFadeUpdate(float alpha)
        {
            this.GetComponent<UIPanel>().alpha = alpha;
        }

        void OnActionCompleted()
        {


            // Hiding through the Opened setter means the DestroyAfterClose release also happens
            // after an animated close.
            Opened = false;
            if (_PageAfterDismiss!=null)
            {
                Jump(_PageAfterDismiss);
            }

        }

        public virtual void Jump(object p)
        {
            // Navigation goes through GM.PM.Jump; subclasses can override this to change where a
            // panel goes.
            GM.PM.Jump(p);
        }

        IEnumerator AutoDismiss()
        {

            // Waits _DelayTime seconds, 1 by default, then jumps to _PageAfterDismiss if set, and
            // only closes when it is not.
            yield return new WaitForSeconds(_DelayTime);
            if (_PageAfterDismiss != null)
            {
                Jump(_PageAfterDismiss);
            }
            else
            { 
                this.Close();
            }

        }

        public virtual void Open()
        {
            this.OpenWith(null);
        }
        
        public virtual void OpenWith(object info)
        {
            // A null argument keeps any earlier configuration, so Open() never clears it; only
            // CleanAllInput does.
            if (info != null)
            {
                _Configurs = info;
            }

            // Without an open action the panel is shown at once; otherwise RunAciton both
            // activates it and starts the tween.
            if (this._OpenAction.actionType == ActionType.None)
            {
                this.cachedTransform.localPosition = Vector3.one;
                this.cachedTransform.localScale = Vector3.one;
                this.Opened = true;
            }
            else
            {
                RunAciton(this._OpenAction);
            }
      
            
           
            if (this._TipPage!=null)
            {
                // The tip page opens with its own settings, including its own actions and auto
                // dismiss.
                this._TipPage.Open();
            }

            if (this._AutoDismiss)
            {
                // The timer starts alongside any open animation, so _DelayTime counts from this
                // call rather than from the end of the tween.
                StartCoroutine(AutoDismiss());
            }
        }

        public virtual void Close()
        {
            // CancelInvoke runs even when the panel is already hidden; the rest is skipped for a
            // hidden panel, so a second Close does nothing more.
            this.CancelInvoke();
            if (Opened)
            {
                StopCoroutine(AutoDismiss());
                // Input cleanup also drops the configuration data before the panel hides, so
                // Configurs must be read before calling Close.
                if (_AutoCleanInput)CleanAllInput();

                // Without a close action the jump to _PageAfterDismiss happens here; with one,
                // OnActionCompleted makes it after the tween ends.
                if (this._CloseAction.actionType == ActionType.None)
                {
                    Opened = false;
                    if (_PageAfterDismiss != null)
                    {
                        Jump(_PageAfterDismiss);
                    }
                }
                else
                {
                    RunAciton(this._CloseAction);
                }
               
                
            }
            else
            { 
                
            }

        }

        /// <summary>
        /// clear all input UI  content in this panel
        /// </summary>
        public virtual void CleanAllInput()
        {
            // GetComponentsInChildren without includeInactive only finds inputs on active objects,
            // so inputs under hidden children keep their text.
            UIInput[] inputs = this.GetComponentsInChildren<UIInput>();
            foreach(UIInput input in inputs)
            {
                input.value = string.Empty;
            }

            this._Configurs = null;
        }
    }

}
