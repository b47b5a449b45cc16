// Stand-in for the Unity engine (not Unity's code): the pointer and touches as the host sets them,
// and the pointer events that the event system hands to the object under the pointer.
namespace UnityEngine
{
    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        internal static bool button, down;
        internal static Vector2[] touches = new Vector2[0];

        public static bool GetMouseButton(int b) => b == 0 && button;

        /// <summary>True only in the frame of the press.</summary>
        public static bool GetMouseButtonDown(int b) => b == 0 && down;

        public static Vector3 mousePosition { get; internal set; }

        public static int touchCount => touches.Length;

        public static Touch GetTouch(int index) => new Touch { position = touches[index] };
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position { get; set; }
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
