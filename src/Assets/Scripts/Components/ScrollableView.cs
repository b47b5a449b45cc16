/*
 * Horizontal paged scrolling driven by TouchManager. A one-finger drag moves the object between
 * StartPosition, the rightmost x, and the optional EndPosition, the leftmost x. After release, the
 * content glides to an item boundary. Items are ItemSize world units apart, and the item index
 * counts how many sizes the object sits left of StartPosition.
 */
using System;
using Assets.Scripts.Global.Input;
using UnityEngine;

namespace Assets.Scripts.Components
{
    public class ScrollableView : MonoBehaviour
    {
        public Vector2 StartPosition { get; set; }
        /// <summary>
        /// When null, there is no left limit while dragging.
        /// </summary>
        public Vector2? EndPosition { get; set; }

        public float ItemSize { get; set; }
        
        private bool isDragAndDrop = false;

        public event EventHandler StartDragging;
        public bool dragStarted = false;

        private Vector3 mousePosition;
        private Vector3 dragPosition;
        private int scrollItemIndex;
        public Camera camera;

        void Update ()
        {
            // A drag begins on exactly one touch. It records the item index, the touch screen
            // point and the object position as anchors.
            if (TouchManager.TouchCount == 1 && !isDragAndDrop) {
                isDragAndDrop = true;
                scrollItemIndex = GetScrollItemIndex();
              
                mousePosition = TouchManager.TouchPosition;
                dragPosition = transform.position;
            }
            else if (TouchManager.TouchCount == 0 && isDragAndDrop) {
                isDragAndDrop = false;
                dragStarted = false;
            }
            else if (isDragAndDrop) {
                var position = transform.position;
                // The offset is measured in world units through the assigned camera, between the
                // current touch and the anchor touch.
                float xOffset = camera.ScreenToWorldPoint(TouchManager.TouchPosition).x - camera.ScreenToWorldPoint(mousePosition).x;

                // StartDragging fires once per drag, on the first frame the finger has actually
                // moved.
                if (xOffset != 0 && !dragStarted) 
                {
                    dragStarted = true;
                    if (StartDragging != null) {
                        StartDragging (this, EventArgs.Empty);
                    }
                }
                
                var newXPosition = dragPosition.x + xOffset; 
                // Past either limit, the object is clamped and the anchors are reset to the
                // current touch. Reversing direction then responds at once instead of first
                // working back through the overshoot.
                if( StartPosition.x <= newXPosition ){
                    mousePosition =  TouchManager.TouchPosition;
                    dragPosition = StartPosition;
                    
                    transform.position = new Vector3(StartPosition.x, position.y, position.z);
                }else if( EndPosition.HasValue && EndPosition.Value.x >= newXPosition){
                    mousePosition =  TouchManager.TouchPosition;
                    dragPosition =  EndPosition.Value;
                    transform.position = new Vector3(EndPosition.Value.x, position.y, position.z);
                }else {
                    transform.position = new Vector3(newXPosition, position.y, position.z);
                }
            }
            else if (!isDragAndDrop) { // inertia 
                // This branch runs every frame with no touch: it snaps toward an item.
                float xOffset = StartPosition.x - transform.position.x;
                int scrollToIndex = GetScrollItemIndex();
                // itemOffset is the fraction of an item past the current index. For example, 1.4
                // items scrolled gives index 1 and offset 0.4.
                float itemOffset = xOffset / ItemSize - scrollToIndex;
                float baseScrollingSpeed = 2f;
                
                float scrollingSpeed = baseScrollingSpeed;
                // If the index is still the one at drag start, moving more than 0.3 past it
                // advances to the next item. Otherwise the content returns.
                if (scrollToIndex == scrollItemIndex)
                {
                    if (itemOffset > 0.3)
                    {
                        scrollToIndex++;
                        scrollingSpeed = ScrollLeft(scrollingSpeed, itemOffset);
                    }
                    else if (itemOffset < 0.7 && itemOffset > 0)
                    {
                        scrollingSpeed = ScrollRight(scrollingSpeed, itemOffset);
                    }
                }
                else 
                {
                    // If the drag crossed into another index, being less than 0.7 past it returns
                    // to that index. From 0.7 on, it advances. Either way, the 0.3 threshold is
                    // measured in the drag's direction.
                    if (itemOffset < 0.7 && itemOffset > 0)
                    {
                        scrollingSpeed = ScrollRight(scrollingSpeed, itemOffset);
                    }
                    else if (itemOffset > 0.3)
                    {
                        scrollToIndex++;
                        scrollingSpeed = ScrollLeft(scrollingSpeed, itemOffset);
                    }
                }
                
                // The speed is 2 plus a boost that shrinks with the remaining distance. Once the
                // boost is under 0.01, or no branch moved the content, the position snaps exactly.
                if (scrollingSpeed - baseScrollingSpeed < 0.01)
                {
                    // The snap target is -index times ItemSize.
                    transform.position = new Vector3(-1 * scrollToIndex * ItemSize, transform.position.y, transform.position.z);
                }
            }
        }

        private float ScrollLeft(float speed, float itemOffset)
        {
            speed += Speed(1 - itemOffset);
            transform.position += Vector3.left * speed * Time.deltaTime;

            return speed;
        }

        private float ScrollRight(float speed, float itemOffset)
        {
            speed += Speed(itemOffset);
            transform.position += Vector3.right * speed * Time.deltaTime;

            return speed;
        }

        private int GetScrollItemIndex()
        {
            float xMovement = StartPosition.x - transform.position.x;
            int scrollToIndex = (int)Mathf.Abs(xMovement / ItemSize);
            
            return scrollToIndex;
        }

        /// <summary>
        /// 5 times (10 times fraction) squared: 0.5 of an item left gives 125 extra units per
        /// second, and it falls quadratically near the target.
        /// </summary>
        private float Speed(float itemOffset)
        {
            return (Mathf.Pow(itemOffset * 10, 2) * 5);
        }
        
        public void MoveToEnd()
        {
            // Requires EndPosition to be set.
            transform.position = EndPosition.Value;
        }
    }
}
