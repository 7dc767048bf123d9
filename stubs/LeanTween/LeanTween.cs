// Stands in for LeanTween (the tweening library): move and scale tweens that really run over the
// engine's frames. As in LeanTween, the tweens are driven by a hidden LeanTween component on a
// "~LeanTween" object kept with DontDestroyOnLoad, made on first use (and made again after the
// world was reset).
using System;
using System.Collections.Generic;
using UnityEngine;

public class LeanTween : MonoBehaviour
{
    static LeanTween instance;
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    /// <summary>Moves the RectTransform's anchoredPosition to the value.</summary>
    public static LTDescr move(RectTransform rectTrans, Vector3 to, float time) =>
        Push(rectTrans, time, () => rectTrans.anchoredPosition, v => rectTrans.anchoredPosition = v, () => to);

    /// <summary>Moves the object's world position to the value.</summary>
    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        var trans = gameObject.transform;
        return Push(trans, time, () => trans.position, v => trans.position = v, () => to);
    }

    /// <summary>Moves the object's world position to the target's, following the target while it moves.</summary>
    public static LTDescr move(GameObject gameObject, Transform to, float time)
    {
        var trans = gameObject.transform;
        return Push(trans, time, () => trans.position, v => trans.position = v, () => to.position);
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        var trans = gameObject.transform;
        return Push(trans, time, () => trans.localScale, v => trans.localScale = v, () => to);
    }

    public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time) =>
        Push(rectTrans, time, () => rectTrans.localScale, v => rectTrans.localScale = v, () => to);

    static LTDescr Push(Transform trans, float time, Func<Vector3> get, Action<Vector3> set, Func<Vector3> to)
    {
        if (!instance)
        {
            tweens.Clear();
            var go = new GameObject("~LeanTween");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<LeanTween>();
        }
        var tween = new LTDescr(trans, time, get, set, to);
        tweens.Add(tween);
        return tween;
    }

    private void Update()
    {
        tweens.RemoveAll(tween => tween.Update());
    }
}
