/*
 * Switches the Animator's "convoy" bool rather than timing a clip, so MoveNext reports finished on
 * its very first call. Reset, which Animate calls first, always switches convoy off; call
 * Convoy(true) afterwards to turn it back on.
 */
using UnityEngine;

namespace Assets.Scripts.Animation
{
    public class ConvoyMotion : AnimationEnumerator
    {
        bool isConvoy = true;

        public ConvoyMotion(Animator  animator, Transform transform, string animation) : base(animator, transform,
                                                                                              animation)
        {
        }

        protected override bool MoveNext()
        {
            IsFinished = true;
            InMotion = false;
            return false;
        }

        protected override string TriggerName => null;

        public void Convoy(bool convoy)
        {
            isConvoy = convoy;
            animator.SetBool("convoy", isConvoy);
        }

        public override void Reset()
        {
            base.Reset();
            isConvoy = false;
            Convoy(isConvoy);
        }
    }
}
