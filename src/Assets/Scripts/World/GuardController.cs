using System.Collections;
using Assets.Scripts.Animation;
using Assets.Scripts.Base;
using Assets.Scripts.GamePlay;
using UnityEngine;

namespace Assets.Scripts.World
{
    /// <summary>
    /// A guard on a grid cell watching its row on the side it faces (the sign of its x scale): a
    /// player in that line alarms it, and an alarmed guard fires at the next ShowResult.
    /// </summary>
    public class GuardController : TurnBasedModule
    {
        [SerializeField]
        private GameObject bulletPrefab;

        private GuardState state = GuardState.Calm;
        private IEnumerator fireAnimation;
        private GridController gridController;
        private PlayerController player;

        void Start()
        {
            gridController = FindObjectOfType<GridController>();
            player = FindObjectOfType<PlayerController>();
        }

        /// <summary>
        /// The state runs Calm, then Alarmed (seen at ResultEvaluation), then Fire (at ShowResult),
        /// then Calm once the animation ends. Returns true while firing.
        /// </summary>
        public override bool TurnUpdate(GameState gameState)
        {
            if (state == GuardState.Fire)
            {
                if (fireAnimation.MoveNext())
                {
                    return true;
                }
                // Once the animation ends, the guard calms and returns false in the same call.
                state = GuardState.Calm;
            }
            else if (gameState == GameState.ResultEvaluation && state == GuardState.Calm && SeesPlayer())
            {
                state = GuardState.Alarmed;
            }
            else if (gameState == GameState.ShowResult && state == GuardState.Alarmed)
            {
                Fire();
                return true;
            }

            return false;
        }

        private bool SeesPlayer()
        {
            var guardCell = gridController.GetGridCell(gameObject).GetComponent<GridCell>();
            var playerCell = gridController.GetGridCell(player.gameObject).GetComponent<GridCell>();
            // The row must match and the player must lie on the faced side. With x scale -1, guard
            // column 2 and player column 0, (0 - 2) * -1 = 2 > 0, so the guard sees the player.
            // The same cell never counts.
            return playerCell.row == guardCell.row && (playerCell.column - guardCell.column) * transform.localScale.x > 0;
        }

        private void Fire()
        {
            state = GuardState.Fire;
            var fire = new GuardFireAnimation(GetComponent<Animator>(), transform, "guard_fire");
            fire.Animate();
            // The first MoveNext comes at the next TurnUpdate.
            fireAnimation = fire;

            var bullet = Instantiate(bulletPrefab);
            bullet.transform.position = transform.position;
            var bulletController = bullet.GetComponent<BulletController>();
            bulletController.Begin();
            gamePlayController.AddModule(bulletController);

            // The player dies at once, not when the bullet arrives.
            player.Die();
        }
    }
}
