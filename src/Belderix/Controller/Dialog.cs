using System;
using UnityEngine;

namespace Belderix.Controller
{
    /// <summary>
    /// Hands the MessageBox answers on: YesEventFire and NoEventFire raise YesEvent and NoEvent
    /// for whoever asked the question.
    /// </summary>
    public class Dialog : MonoBehaviour
    {
        public static Dialog Instance;

        public event Action YesEvent;
        public event Action NoEvent;

        private void Awake()
        {
            Instance = this;
        }

        public void YesEventFire()
        {
            if (YesEvent != null)
            {
                YesEvent();
            }
        }

        public void NoEventFire()
        {
            if (NoEvent != null)
            {
                NoEvent();
            }
        }
    }
}
