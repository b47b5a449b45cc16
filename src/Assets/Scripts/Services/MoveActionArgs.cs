/*
 * Carries a move's grid cell as ActionArgs; the cell is set only by the constructor.
 */
using Assets.Scripts.World;

namespace Assets.Scripts.Services
{
    public class MoveActionArgs : ActionArgs
    {
        public MoveActionArgs(GridCell gridCell)
        {
            GridCell = gridCell;
        }

        public GridCell GridCell { get; private set; }
    }
}
