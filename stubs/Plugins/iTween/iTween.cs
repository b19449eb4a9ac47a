// Stand-in for the iTween tweening plug-in: each tween is an iTween component on its target, moved on by its
// Update with the chosen easing; at the end it sets the end value and sends "oncomplete" (with "oncompleteparams")
// to "oncompletetarget" or the target itself. A tween with no time and no delay ends at once, inside the call.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
        easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint,
        easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
        easeInCirc, easeOutCirc, easeInOutCirc, linear, spring,
        easeInBounce, easeOutBounce, easeInOutBounce, easeInBack, easeOutBack, easeInOutBack,
        easeInElastic, easeOutElastic, easeInOutElastic, punch
    }

    public enum LoopType
    {
        none, loop, pingPong
    }

    private enum Kind
    {
        Move, Scale, Value, ShakePosition, ShakeRotation
    }

    private enum Mode
    {
        To, From, Add
    }

    private Kind mKind;
    private Mode mMode;
    private Hashtable mArgs;
    private bool mLocal;
    private Vector3[] mPath;
    private Vector3 mOrigin;
    private Vector3 mAmount;
    private float mFrom;
    private float mTo;
    // ValueTo between colours or vectors: the end points as four numbers, handed on in the type given.
    private Vector4 mFromV, mToV;
    private Type mValueType;
    private float mTime;
    private float mDelay;
    private float mElapsed;
    private EaseType mEase;
    private LoopType mLoop;
    private bool mForward = true;
    private bool mStarted;
    private bool mDone;

    /// <summary>
    /// An odd argument count drops the last key here, where iTween logs an error and returns null.
    /// A repeated key keeps its last value here, where iTween's Hashtable.Add would throw.
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        MoveTo(target, Hash("position", position, "time", time));
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Move, Mode.To, args);
    }

    public static void MoveFrom(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Move, Mode.From, args);
    }

    public static void MoveAdd(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Move, Mode.Add, args);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Scale, Mode.To, args);
    }

    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Scale, Mode.From, args);
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Value, Mode.To, args);
    }

    public static void ShakePosition(GameObject target, Hashtable args)
    {
        Launch(target, Kind.ShakePosition, Mode.To, args);
    }

    public static void ShakeRotation(GameObject target, Vector3 amount, float time)
    {
        Launch(target, Kind.ShakeRotation, Mode.To, Hash("amount", amount, "time", time));
    }

    /// <summary>Stops every tween running on the target where it stands.</summary>
    public static void Stop(GameObject target)
    {
        if (target == null)
        {
            return;
        }
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.mDone = true;
            Destroy(tween);
        }
    }

    private static void Launch(GameObject target, Kind kind, Mode mode, Hashtable args)
    {
        if (target == null)
        {
            return;
        }
        if (kind == Kind.Move || kind == Kind.Scale)
        {
            // A new move or scale replaces the one of the same kind already running on the object.
            foreach (iTween other in target.GetComponents<iTween>())
            {
                if (other.mKind == kind && !other.mDone)
                {
                    other.mDone = true;
                    Destroy(other);
                }
            }
        }
        iTween tween = target.AddComponent<iTween>();
        tween.Setup(kind, mode, args);
    }

    private void Setup(Kind kind, Mode mode, Hashtable args)
    {
        mKind = kind;
        mMode = mode;
        mArgs = new Hashtable();
        foreach (DictionaryEntry entry in args)
        {
            mArgs[entry.Key.ToString().ToLowerInvariant()] = entry.Value;
        }
        // Only "time" sets the length. iTween's "speed" argument, which works the time out from
        // the distance, is not read here.
        mTime = Number("time", 1f);
        mDelay = Number("delay", 0f);
        mLocal = mArgs["islocal"] is bool && (bool)mArgs["islocal"];
        mEase = Parse<EaseType>(mArgs["easetype"], EaseType.easeOutExpo);
        mLoop = Parse<LoopType>(mArgs["looptype"], LoopType.none);
        if (mode == Mode.From)
        {
            // The object jumps to the given values at once and comes back to where it was.
            Vector3 original = Current();
            Vector3 start = Target(original);
            mPath = new[] { start, original };
            Apply(start);
        }
        if (mDelay <= 0f)
        {
            Begin();
            if (mTime <= 0f)
            {
                Step(1f);
                Complete();
            }
        }
    }

    /// <summary>
    /// No "onstart" callback is sent when the tween begins, unlike iTween, which calls it here.
    /// </summary>
    private void Begin()
    {
        mStarted = true;
        Vector3 current = Current();
        switch (mKind)
        {
            case Kind.Value:
                if (mArgs["from"] is Color || mArgs["from"] is Vector3 || mArgs["from"] is Vector2)
                {
                    mValueType = mArgs["from"].GetType();
                    mFromV = AsVector(mArgs["from"]);
                    mToV = AsVector(mArgs["to"]);
                    break;
                }
                mFrom = Number("from", 0f);
                mTo = Number("to", 0f);
                break;
            case Kind.ShakePosition:
            case Kind.ShakeRotation:
                mOrigin = current;
                mAmount = Amount();
                break;
            default:
                if (mPath != null)
                {
                    break;
                }
                if (mArgs["path"] is Vector3[] || mArgs["path"] is Transform[])
                {
                    PathFrom(current);
                }
                else
                {
                    mPath = new[] { current, mMode == Mode.Add ? current + Amount() : Target(current) };
                }
                break;
        }
    }

    /// <summary>
    /// Path options such as "orienttopath" and "looktarget" are not read here. iTween uses them to
    /// turn the object as it follows the path.
    /// </summary>
    private void PathFrom(Vector3 current)
    {
        Vector3[] points = mArgs["path"] as Vector3[];
        if (points == null)
        {
            Transform[] nodes = (Transform[])mArgs["path"];
            points = new Vector3[nodes.Length];
            for (int i = 0; i < nodes.Length; i++)
            {
                points[i] = mLocal ? nodes[i].localPosition : nodes[i].position;
            }
        }
        bool fromCurrent = !(mArgs["movetopath"] is bool) || (bool)mArgs["movetopath"];
        mPath = new Vector3[points.Length + (fromCurrent ? 1 : 0)];
        if (fromCurrent)
        {
            mPath[0] = current;
        }
        points.CopyTo(mPath, fromCurrent ? 1 : 0);
    }

    /// <summary>
    /// Time.deltaTime always drives the tween. iTween's "ignoretimescale" argument is not read
    /// here.
    /// </summary>
    private void Update()
    {
        if (mDone)
        {
            return;
        }
        if (!mStarted)
        {
            mDelay -= Time.deltaTime;
            if (mDelay > 0f)
            {
                return;
            }
            Begin();
        }
        mElapsed += Time.deltaTime;
        float t = mTime <= 0f ? 1f : Mathf.Clamp01(mElapsed / mTime);
        Step(t);
        if (t < 1f)
        {
            return;
        }
        if (mLoop == LoopType.none)
        {
            Complete();
            return;
        }
        mElapsed = 0f;
        if (mLoop == LoopType.pingPong)
        {
            mForward = !mForward;
        }
    }

    private void Step(float t)
    {
        float eased = Ease(mEase, mForward ? t : 1f - t);
        switch (mKind)
        {
            case Kind.Value:
                if (mValueType != null)
                {
                    Vector4 v = mFromV + (mToV - mFromV) * eased;
                    Send("onupdate", mValueType == typeof(Color) ? new Color(v.x, v.y, v.z, v.w)
                        : mValueType == typeof(Vector3) ? new Vector3(v.x, v.y, v.z) : (object)new Vector2(v.x, v.y));
                    return;
                }
                Send("onupdate", mFrom + (mTo - mFrom) * eased);
                return;
            case Kind.ShakePosition:
            case Kind.ShakeRotation:
                float left = 1f - t;
                Vector3 offset = new Vector3(mAmount.x * UnityEngine.Random.Range(-1f, 1f), mAmount.y * UnityEngine.Random.Range(-1f, 1f),
                    mAmount.z * UnityEngine.Random.Range(-1f, 1f));
                Apply(t >= 1f ? mOrigin : mOrigin + offset * left);
                break;
            default:
                Apply(PointAt(eased));
                break;
        }
        Send("onupdate", null);
    }

    private void Complete()
    {
        mDone = true;
        Send("oncomplete", null);
        Destroy(this);
    }

    /// <summary>
    /// A path is followed in straight segments, with each segment given an equal share of the eased
    /// time. iTween instead curves through the points on a Catmull-Rom spline. For example, with
    /// three points and eased 0.75, s is 1.5, so the object is halfway from the second point to the
    /// third.
    /// </summary>
    private Vector3 PointAt(float eased)
    {
        if (mPath.Length == 1)
        {
            return mPath[0];
        }
        float s = eased * (mPath.Length - 1);
        int i = Mathf.Clamp((int)Math.Floor(s), 0, mPath.Length - 2);
        return mPath[i] + (mPath[i + 1] - mPath[i]) * (s - i);
    }

    private void Send(string key, object value)
    {
        string method = mArgs[key] as string;
        if (string.IsNullOrEmpty(method))
        {
            return;
        }
        GameObject receiver = mArgs[key + "target"] as GameObject;
        if (receiver == null)
        {
            receiver = gameObject;
        }
        if (value == null)
        {
            value = mArgs[key + "params"];
        }
        if (value == null)
        {
            receiver.SendMessage(method, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            receiver.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
        }
    }

    private Vector3 Current()
    {
        Transform trans = transform;
        switch (mKind)
        {
            case Kind.Scale:
                return trans.localScale;
            case Kind.ShakeRotation:
                return trans.localEulerAngles;
            default:
                return mLocal ? trans.localPosition : trans.position;
        }
    }

    private void Apply(Vector3 value)
    {
        Transform trans = transform;
        switch (mKind)
        {
            case Kind.Scale:
                trans.localScale = value;
                break;
            case Kind.ShakeRotation:
                trans.localEulerAngles = value;
                break;
            case Kind.Value:
                break;
            default:
                if (mLocal)
                {
                    trans.localPosition = value;
                }
                else
                {
                    trans.position = value;
                }
                break;
        }
    }

    /// <summary>The end value: "position"/"scale" (a Vector3 or a Transform), else the current value with x, y, z replaced.</summary>
    private Vector3 Target(Vector3 current)
    {
        object whole = mArgs[mKind == Kind.Scale ? "scale" : "position"];
        if (whole is Vector3)
        {
            return (Vector3)whole;
        }
        Transform node = whole as Transform;
        if (node != null)
        {
            return mKind == Kind.Scale ? node.localScale : mLocal ? node.localPosition : node.position;
        }
        return new Vector3(Number("x", current.x), Number("y", current.y), Number("z", current.z));
    }

    private Vector3 Amount()
    {
        if (mArgs["amount"] is Vector3)
        {
            return (Vector3)mArgs["amount"];
        }
        return new Vector3(Number("x", 0f), Number("y", 0f), Number("z", 0f));
    }

    private static Vector4 AsVector(object value)
    {
        if (value is Color c)
        {
            return new Vector4(c.r, c.g, c.b, c.a);
        }
        return value is Vector3 v3 ? new Vector4(v3.x, v3.y, v3.z, 0f) : value is Vector2 v2 ? new Vector4(v2.x, v2.y, 0f, 0f) : Vector4.zero;
    }

    private float Number(string key, float fallback)
    {
        object value = mArgs[key];
        return value == null ? fallback : Convert.ToSingle(value);
    }

    private static T Parse<T>(object value, T fallback) where T : struct
    {
        if (value is T)
        {
            return (T)value;
        }
        T parsed;
        return value != null && Enum.TryParse(value.ToString(), true, out parsed) ? parsed : fallback;
    }

    private static float Ease(EaseType type, float t)
    {
        string name = type.ToString();
        if (!name.StartsWith("ease"))
        {
            // spring: a damped swing that settles on the end value.
            return type == EaseType.spring ? 1f - (1f - t) * Mathf.Exp(-5f * t) * Mathf.Cos(3f * Mathf.PI * t) : t;
        }
        bool inOut = name.StartsWith("easeInOut");
        bool isIn = !inOut && name.StartsWith("easeIn");
        string family = name.Substring(inOut ? 9 : isIn ? 6 : 7);
        if (isIn)
        {
            return EaseIn(family, t);
        }
        if (!inOut)
        {
            return 1f - EaseIn(family, 1f - t);
        }
        return t < 0.5f ? EaseIn(family, 2f * t) / 2f : 1f - EaseIn(family, 2f - 2f * t) / 2f;
    }

    private static float EaseIn(string family, float t)
    {
        switch (family)
        {
            case "Quad": return t * t;
            case "Cubic": return t * t * t;
            case "Quart": return t * t * t * t;
            case "Quint": return t * t * t * t * t;
            case "Sine": return 1f - Mathf.Cos(t * Mathf.PI / 2f);
            case "Expo": return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
            case "Circ": return 1f - Mathf.Sqrt(1f - t * t);
            case "Back": return t * t * (2.70158f * t - 1.70158f);
            case "Bounce": return 1f - BounceOut(1f - t);
            case "Elastic":
                return t <= 0f || t >= 1f ? t : -Mathf.Pow(2f, 10f * (t - 1f)) * Mathf.Sin((t - 1.075f) * 2f * Mathf.PI / 0.3f);
            default: return t;
        }
    }

    private static float BounceOut(float t)
    {
        if (t < 1f / 2.75f)
        {
            return 7.5625f * t * t;
        }
        if (t < 2f / 2.75f)
        {
            t -= 1.5f / 2.75f;
            return 7.5625f * t * t + 0.75f;
        }
        if (t < 2.5f / 2.75f)
        {
            t -= 2.25f / 2.75f;
            return 7.5625f * t * t + 0.9375f;
        }
        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
    }
}
