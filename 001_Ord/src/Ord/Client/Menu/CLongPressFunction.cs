/*
 * Detects a long press on an object that receives OnPress. While the object is held, Update adds
 * frame time until nextTime seconds have passed (1 by default), then calls func once. Releasing it
 * resets the timer and calls funcRelease, after a short press as well as a long one.
 */
using UnityEngine;

namespace Ord.Client.Menu
{
    public class CLongPressFunction : MonoBehaviour
    {
        public LongPressFunc func;
        public LongPressFunc funcRelease;

        public bool pressed;
        public bool longPressed;

        public float nowTime;
        public float nextTime = 1.0f;

        public delegate void LongPressFunc();

        public void SetLongPressFunc(LongPressFunc longPressFunc)
        {
            func = longPressFunc;
        }

        public void SetReleaseFunc(LongPressFunc release)
        {
            funcRelease = release;
        }

        void Start()
        {
        }

        void Update()
        {
            if (!longPressed && pressed)
            {
                nowTime += Time.deltaTime;

                // longPressed is set here, so func runs once per hold.
                if (nowTime >= nextTime)
                {
                    longPressed = true;

                    if (func != null)
                    {
                        func();
                    }
                }
            }
        }

        public void OnPress(bool press)
        {
            // A new press clears longPressed, but nowTime is only reset on release.
            longPressed = false;
            pressed = press;

            if (!press)
            {
                nowTime = 0.0f;

                if (funcRelease != null)
                {
                    funcRelease();
                }
            }
        }
    }
}
