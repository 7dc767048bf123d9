/*
 * Abstract base that holds a target Transform, an arrow GameObject, on-screen flags and fade
 * timing fields. Subclasses supply onScreen and UpdateEffects.
 */
using UnityEngine;

namespace Ralnetia
{
    /// <summary>
    /// It derives from UnityEngine.Object rather than MonoBehaviour, so instances are not
    /// components and Unity does not call their update methods.
    /// </summary>
    public abstract class ArrowIndicator : UnityEngine.Object
    {
        public Indicator indicator;
        public int indicatorID = 0;
        public Transform target;
        public GameObject arrow;
        public Vector3 VR_scale;
        protected bool _onScreen = false;
        protected bool _onScreenNextValue = false;

        protected Color transColor;

        //for lerping, Fading effects
        protected bool fadingToOn = false;
        protected bool fadingToOff = false;
        protected bool fadingUp = false;
        protected float timeStartLerp;
        protected float elapsedTime;
        protected float lerpAmount;

        public abstract bool onScreen
        {
            get;
            set;
        }

        public abstract void UpdateEffects();
    }
}
