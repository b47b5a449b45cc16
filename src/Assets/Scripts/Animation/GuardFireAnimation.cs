/*
 * Fire clip started by the "fire" trigger whose enumeration ends once normalized time reaches 0.5.
 */
using UnityEngine;

namespace Assets.Scripts.Animation
{
    public class GuardFireAnimation : AnimationEnumerator
    {
        public GuardFireAnimation(Animator animator, Transform transform, string animation) : base(animator, transform, animation)
        {
            FinishTime = 0.5f;
        }

        protected override string TriggerName => "fire";
    }
}
