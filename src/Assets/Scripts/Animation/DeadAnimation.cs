/*
 * Death move on the "die" clip and trigger that keeps the current facing and ends at normalized
 * time 0.75.
 */
using UnityEngine;

namespace Assets.Scripts.Animation
{
    public class DeadAnimation : MotionEnumerator
    {
        public DeadAnimation(Animator animator, Transform transform) : base(animator, transform, "die")
        {
            ChangeDirection = false;
            FinishTime = 0.75f;
        }

        protected override string TriggerName => "die";
    }
}
