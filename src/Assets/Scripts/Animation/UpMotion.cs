/*
 * Moves the transform to a target while the "up" trigger plays, with an optional curve reshaping
 * progress. The start position, facing flip and shadow handling all come from MotionEnumerator.
 */
using UnityEngine;

namespace Assets.Scripts.Animation
{
    public class UpMotion : MotionEnumerator
    {
        public UpMotion(Animator  animator, Transform transform, string animation, AnimationCurve animationCurve = null) : base(animator,
                                                                                                                                  transform,
                                                                                                                                  animation,
                                                                                                                                  animationCurve)
        {
        }

        protected override string TriggerName => "up";
    }
}
