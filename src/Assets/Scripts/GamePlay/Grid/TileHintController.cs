/*
 * Toggles a tile's "Hint" animator flag to show whether the player can move to the grid cell at
 * the serialized row and column. It never holds a turn, because TurnUpdate always returns false.
 */
using UnityEngine;
using Assets.Scripts.Base;

namespace Assets.Scripts.GamePlay.Grid
{
    public class TileHintController : TurnBasedModule
	{
        private const string HintPropertyName = "Hint";
        private GridController gridController;
        private PlayerController playerController;

        private Animator animator;

        [SerializeField]
        private int row;

        [SerializeField]
        private int column;

        private GridCell currentCell;

        // Use this for initialization
        void Start()
        {
            gridController = FindObjectOfType<GridController>();
            playerController = FindObjectOfType<PlayerController>();

            animator = GetComponent<Animator>();
        }

        public override bool TurnUpdate(GameState gameState)
        {
            // The flag is only re-evaluated in the Waiting and ResultEvaluation states; in other
            // states it keeps its last value.
            if (gameState == GameState.ResultEvaluation || gameState == GameState.Waiting)
            {
                var gridCell = GetGridCell();
                if (gridCell != null && playerController.CanGoTo(gridCell))
                {
                    animator.SetBool(HintPropertyName, true);
                    return false;
                }
                else
                {
                    animator.SetBool(HintPropertyName, false);
                    return false;
                }

            }
            else
            {
                return false;
            }
        }

        private GridCell GetGridCell()
        {
            if (currentCell == null)
            {
                // The grid is asked by column first, then row. A null result is not cached, so the
                // lookup repeats on later turns.
                currentCell = gridController.GetGridCell(column, row);
            }

            return currentCell;
        }
    }
}
