/*
 * Switches a button's UISprite between normal, active and disabled sprite names. Its BoxCollider2D
 * stays enabled in every state except Disabled, where it is switched off. SetState is the one path
 * that changes the state: ToggleState maps the current state to the next one and calls it.
 * SetSprite only touches the sprite when the name is non-empty and different from the current one.
 */
using UnityEngine;
using TeldaDor.NGUI;

namespace TeldaDor.NGUI
{
    public class StateButton : MonoBehaviour
    {
        public static StateButton current;
        /// <summary>
        /// 当前按钮的状态
        /// </summary>
        public State currentState;
        /// <summary>
        /// 正常状态
        /// </summary>
        public string normalSprite;
        /// <summary>
        /// 激活状态
        /// </summary>
        public string activeSprite;
        /// <summary>
        /// 不可用状态
        /// </summary>
        public string disabledSprite;
        /// <summary>
        /// Whether the sprite's dimensions should be adjusted to pixel-perfect when switching sprites.
        /// </summary>
        public bool pixelSnap = false;

        [System.NonSerialized]
        UISprite mSprite;

        /// <summary>
        /// UIButton的Normal状态图
        /// </summary>
        public UISprite UIPicture
        {
            get
            {
                // Looks up the UISprite on first use and caches it.
                if (mSprite == null)
                {
                    mSprite = GetComponent<UISprite>();
                }
                return mSprite;
            }
        }

        public BoxCollider2D UICollider
        {
            get
            {
                if (this.gameObject.GetComponent<BoxCollider2D>() != null)
                {
                    return this.gameObject.GetComponent<BoxCollider2D>();
                }
                return null;
            }
        }

        // Use this for initialization
        void Start()
        {
        }

        /// <summary>
        /// 设置状态
        /// </summary>
        /// <param name="state">State.</param>
        public void SetState(State state)
        {
            // With no UISprite the call does nothing, and currentState is left unchanged.
            if (UIPicture != null)
            {
                // Enabled first so that leaving Disabled restores the collider; the Disabled case
                // switches it off again.
                if (UICollider != null)
                    UICollider.enabled = true;

				currentState = state;

                switch (state)
                {
                    case State.Normal:
                        SetSprite(normalSprite);
                        break;
                    case State.Acive:
                        SetSprite(activeSprite);
                        break;
                    case State.Disabled:
                        SetSprite(disabledSprite);
                        if (UICollider != null)
                            UICollider.enabled = false;
                        break;
                }
            }
        }

        /// <summary>
        /// 将状态改为马上会激活的动作
        /// 可用-->激活
        /// 不可用-->可用
        /// </summary>
		public void ToggleState()
		{
			// Active goes to Normal, Normal to Active, and Disabled back to Normal.
			switch (currentState)
			{
				case State.Acive:
                    SetState(State.Normal);
					break;
				case State.Normal:
                    SetState(State.Acive);
					break;
				case State.Disabled:
                    SetState(State.Normal);
					break;
			}
		}

        /// <summary>
        /// 设置图片
        /// </summary>
        void SetSprite(string sp)
        {
            if (UIPicture != null && !string.IsNullOrEmpty(sp) && UIPicture.spriteName != sp)
            {
                UIPicture.spriteName = sp;

                if (pixelSnap)
                {
                    // mSprite is already set here, because the UIPicture getter ran in the
                    // condition above.
                    mSprite.MakePixelPerfect();
                }
            }
        }

        /// <summary>
        /// 状态
        /// </summary>
        public enum State : int
        {
            Normal,
            Acive,
            Disabled,
            /// <summary>
            /// On and Off are aliases that share the values 1 and 0 of Acive and Normal.
            /// </summary>
            On = Acive, Off = Normal
        }
    }
}
