/*
 * Plays the "collision" animation once as a turn-based module and keeps the turn busy until it
 * finishes, then destroys itself.
 */
using System.Collections;
using Assets.Scripts.Animation;
using Assets.Scripts.Base;
using UnityEngine;

namespace Assets.Scripts.GamePlay
{
    public class CollisionController : TurnBasedModule
    {
        private CollisionAnimation collisionAnimation;

        /// <summary>
        /// The first call builds the animation, starts it and runs it as a coroutine; later calls
        /// return true until IsFinished, which holds GamePlayController's state in place.
        /// </summary>
        public override bool TurnUpdate(GameState gameState)
        {
            if (gameObject == null) return false;
            if (collisionAnimation == null)
            {
                collisionAnimation = new CollisionAnimation(GetComponent<Animator>(), transform, "collision");
                collisionAnimation.Animate();
                StartCoroutine(Animation());
            }

            if (collisionAnimation == null || collisionAnimation.IsFinished)
            {
                this.Destroy();
                return false;
            }
            else
                return true;
        }

        public IEnumerator Animation()
        {
            return collisionAnimation;
        }

    }
}
