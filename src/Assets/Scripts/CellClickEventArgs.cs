/*
 * Event data that carries the clicked grid cell from the cell to its grid controller.
 */
using System;

namespace Assets.Scripts
{
    public class CellClickEventArgs: EventArgs
    {
         private readonly GridCell cell;

        public CellClickEventArgs(GridCell cell)
        {
            this.cell = cell;
        }

        public GridCell Cell
        {
            get { return cell; }
        }
    }
}
