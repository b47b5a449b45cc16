using UnityEngine;

namespace Assets.Scripts.Global.Input
{
    /// <summary>
    /// The touches the device reports, read through one ITouch.
    /// </summary>
    public static class TouchManager
    {
        private static readonly ITouch touch = new DeviceTouch();

        public static int TouchCount
        {
            get { return touch.TouchCount; }
        }

        public static Vector2 TouchPosition
        {
            get { return touch.TouchPosition; }
        }
    }
}
