/*
 * Times the clip named "gameover_level" but fires the "gameover" trigger; that clip must exist in
 * the controller or the first step throws.
 */
using UnityEngine;

namespace Assets.Scripts.Animation
{
    public class GameOverLevelAnimation : AnimationEnumerator
    {
        public GameOverLevelAnimation(Animator animator, Transform transform) : base(animator,
                                                                                     transform,
                                                                                     "gameover_level")
        {
        }

        protected override string TriggerName => "gameover";
    }
}
