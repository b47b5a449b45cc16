/*
 * Collision clip played through the base enumerator, started by the "collide" trigger and ending
 * when normalized time reaches 1.
 */
using UnityEngine;

namespace Assets.Scripts.Animation
{
    public class CollisionAnimation : AnimationEnumerator
    {
        public CollisionAnimation(Animator  animator, Transform transform, string animation) : base(animator, transform,
                                                                                                    animation)
        {
        }

        protected override string TriggerName => "collide";
    }
}
