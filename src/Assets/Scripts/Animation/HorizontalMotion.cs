/*
 * Moves the transform to a target while the "motion" trigger plays. An optional curve reshapes
 * progress along the path, and MotionEnumerator flips the sprite to face the horizontal direction
 * of travel.
 */
using UnityEngine;

namespace Assets.Scripts.Animation
{
    public class HorizontalMotion : MotionEnumerator
    {
        public HorizontalMotion(Animator animator, Transform transform, string animation, AnimationCurve animationCurve = null) : base(animator,
                                                                                                                                          transform,
                                                                                                                                          animation,
                                                                                                                                          animationCurve)
        {
        }

        protected override string TriggerName => "motion";
    }
}
