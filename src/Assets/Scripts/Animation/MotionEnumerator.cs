/*
 * Adds movement to the clip enumerator. Go stores a target and shadow type, sets the Animator's
 * shadowType to Reset and calls Animate. On the first step, Initialize applies the stored shadow
 * type, records the start position and, when ChangeDirection is on, flips the x scale toward the
 * target. Each later step lerps toward the target; at the end, an Add shadow type turns the sprite
 * to face right.
 */
using UnityEngine;

namespace Assets.Scripts.Animation
{
    public abstract class MotionEnumerator : AnimationEnumerator
    {
        Vector2 startPosition;
        Vector2 endPosition;
        ShadowType targetShadowType;

        protected MotionEnumerator(Animator animator, Transform transform, string animation, AnimationCurve animationCurve = null) : base(
            animator,
            transform,
            animation,
            animationCurve)
        {
            ChangeDirection = true;
        }

        public void Go(Vector2 endPosition, ShadowType shadowType)
        {
            targetShadowType = shadowType;
            // The stored shadow type is applied only on the first step, so until then the Animator
            // holds Reset.
            animator.SetInteger("shadowType", (int) ShadowType.Reset);
            this.endPosition = endPosition;
            Animate();
        }

        protected bool ChangeDirection
        {
            get;
            set;
        }

        protected override void Initialize()
        {
            base.Initialize();
            animator.SetInteger("shadowType", (int)targetShadowType);
            startPosition = new Vector2(transform.position.x, transform.position.y);
            if (ChangeDirection)
            {
                // Equal x values leave the scale alone, so a purely vertical move keeps the
                // previous facing.
                if (endPosition.x - startPosition.x > 0)
                {
                    transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y);
                }
                else if (endPosition.x - startPosition.x < 0)
                {
                    transform.localScale =
                        new Vector3(Mathf.Abs(transform.localScale.x) * -1, transform.localScale.y);
                }
            }
        }

        protected override bool MoveNext()
        {
            if (!base.MoveNext())
            {
                if (animator.GetInteger("shadowType") == (int)ShadowType.Add)
                {
                    transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y);
                }
                return false;
            }

            // Example: start (0,0), end (4,2) and time 0.25 give (1,0.5); with a FinishTime below
            // 1 the transform stops short of the target.
            transform.position = Vector2.Lerp(startPosition, endPosition, currentNormalizedTime);
            return true;
        }
    }
}
