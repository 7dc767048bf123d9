/*
 * Serializable tween settings: start and end vectors, delay, speed and easing.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Tweens
{
    public Vector3 initialVector;
    public Vector3 finalVector;
    public float startingWait;
    public float speed = 0.1f;
    public TweenType tweenType;
    public LeanTweenType type;
}
