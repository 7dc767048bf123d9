// Stands in for LeanTween's LTDescr: one running tween. It starts from the value the property holds
// at its first update, eases toward the target over its time (scaled game time, as LeanTween's
// default) and ends exactly on the target.
using System;
using UnityEngine;

public class LTDescr
{
    readonly Transform trans;
    readonly float time, startTime;
    readonly Func<Vector3> get, to;
    readonly Action<Vector3> set;
    LeanTweenType easeType = LeanTweenType.linear;
    bool started;
    Vector3 from;

    internal LTDescr(Transform trans, float time, Func<Vector3> get, Action<Vector3> set, Func<Vector3> to)
    {
        this.trans = trans;
        this.time = time;
        this.get = get;
        this.set = set;
        this.to = to;
        startTime = Time.time;
    }

    public LTDescr setEase(LeanTweenType easeType)
    {
        this.easeType = easeType;
        return this;
    }

    /// <summary>Advances the tween to the current time; tells whether it has ended (or its object is gone).</summary>
    internal bool Update()
    {
        if (!trans) return true;
        if (!started)
        {
            started = true;
            from = get();
        }
        if (Time.time >= startTime + time)
        {
            set(to());
            return true;
        }
        set(from + (to() - from) * Ease((Time.time - startTime) / time));
        return false;
    }

    float Ease(float t)
    {
        const float s = 1.70158f;
        switch (easeType)
        {
            case LeanTweenType.easeInCubic:
                return t * t * t;
            case LeanTweenType.easeOutBack:
                t -= 1f;
                return t * t * ((s + 1f) * t + s) + 1f;
            case LeanTweenType.easeInOutBack:
                const float s2 = s * 1.525f;
                t *= 2f;
                if (t < 1f) return 0.5f * (t * t * ((s2 + 1f) * t - s2));
                t -= 2f;
                return 0.5f * (t * t * ((s2 + 1f) * t + s2) + 2f);
            default:
                return t;
        }
    }
}
