using UnityEngine;

namespace Assets.Scripts.Global.Input
{
    /// <summary>
    /// The screen's touches when there are any, else the mouse as one touch while its left button is down.
    /// </summary>
    public class DeviceTouch : ITouch
    {
        public int TouchCount
        {
            get
            {
                if (UnityEngine.Input.touchCount > 0)
                {
                    return UnityEngine.Input.touchCount;
                }
                return UnityEngine.Input.GetMouseButton(0) ? 1 : 0;
            }
        }

        public Vector2 TouchPosition
        {
            get
            {
                if (UnityEngine.Input.touchCount > 0)
                {
                    return UnityEngine.Input.GetTouch(0).position;
                }
                return UnityEngine.Input.mousePosition;
            }
        }
    }
}
