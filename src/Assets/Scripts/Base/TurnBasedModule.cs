/*
 * Base for modules that act once per turn: subclasses implement TurnUpdate against the current
 * game state. DoBegin locates the scene's GamePlayController, and Destroy uses it to unregister
 * the module.
 */
using Assets.Scripts.GamePlay;
using UnityEngine;

namespace Assets.Scripts.Base
{
    public abstract class TurnBasedModule : BaseModule
    {
        private bool isDestroyed;
        protected GamePlayController gamePlayController;
  
        protected override void DoBegin()
        {
            base.DoBegin();
            if (gamePlayController == null)
            {
                gamePlayController = GameObject.FindObjectOfType<GamePlayController>();
            }
        }

        public bool IsDestroyed
        {
            get { return isDestroyed; }
        }

        public void Destroy()
        {
            // The flag makes repeated calls no-ops, so the GameObject is destroyed and
            // RemoveModule runs at most once per module.
            if (!IsDestroyed)
            {
                GameObject.Destroy(gameObject);
                if (gamePlayController != null)
                {
                    gamePlayController.RemoveModule(this);
                }
                isDestroyed = true;
            }
        }

        public abstract bool TurnUpdate (GameState gameState);
    }
}
