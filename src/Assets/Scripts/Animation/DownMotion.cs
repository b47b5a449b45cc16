/*
 * Moves the transform toward a target while the "down" trigger plays, with timing, facing and
 * shadow handling taken from MotionEnumerator.
 */
using UnityEngine;

namespace Assets.Scripts.Animation
{
    public class DownMotion : MotionEnumerator
    {
        public DownMotion(Animator  animator, Transform transform, string animation,
                          AnimationCurve animationCurve = null) : base(animator, transform, animation, animationCurve)
        {
        }

        protected override string TriggerName => "down";
    }
}
