/*
 * Builds and lays out a 5 by 3 grid of cell objects as children, sized from this transform's scale
 * and centred on its position. It also answers neighbour queries for objects standing on cells. In
 * edit mode the layout is rebuilt every frame, so it follows transform changes. In play mode it is
 * built once at Start. Cells are found by the name cell_x_y, or through a physics overlap at an
 * object's position.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
 
namespace Assets.Scripts
{
    [ExecuteInEditMode]
    public class GridController : MonoBehaviour {
 
        /// <summary>
        /// Indexed as [column, row], and filled by FillGrid.
        /// </summary>
        private GameObject[,] grid;
        
        /// <summary>
        /// A public delegate field, so any caller can replace or invoke it directly.
        /// </summary>
        public EventHandler<CellClickEventArgs> OnCellClick;

        [SerializeField]
        private GameObject cell;
        
        private int ColumnsAmount = 5;
 
        private int RowsAmount = 3;

        void Start () 
        {
            this.grid = new GameObject[ColumnsAmount, RowsAmount];
                FillGrid(grid);
        }
 
        void Update()
        {
            // Only outside play mode, because of ExecuteInEditMode.
            if (!Application.isPlaying)
            {
                grid = new GameObject[ColumnsAmount, RowsAmount];
                FillGrid(grid);
            }
        }

        public void CellClick(CellClickEventArgs cellClick)
        {
            if (OnCellClick != null)
                OnCellClick(this, cellClick);
        }
        
        private Vector2 startPosition = Vector2.zero;
 
        float Width {
            get {
        
                return transform.localScale.x;
            }
        }

        float Height {
            get {return transform.localScale.y;}
        }
 
        Vector2 StartPosition {
            get {
        
                // The start point is the grid's top-left corner: columns go right and rows go down
                // from it.
                startPosition.x = transform.position.x - Width/2;
                startPosition.y = transform.position.y + Height/2;
                return startPosition;
            }
        }
        
        float ColWidth {
	        get {return Width/ColumnsAmount;}
        }
 
        float RowHeight {
	        get {return Height/RowsAmount;}
        }
        
        
        /// <summary>
        /// Throws if the object is not standing on a cell, because GetGridCell then returns null.
        /// </summary>
        public Vector2 GetGridPosition(GameObject gameObject)
        {
            GameObject gridCell = GetGridCell(gameObject);
            return new Vector2(gridCell.GetComponent<GridCell>().column, gridCell.GetComponent<GridCell>().row);
        }

        public GameObject GetGridCell(GameObject gameObject)
        {
            // Returns the first overlapping collider within 0.1 units that carries a GridCell, or
            // null.
            Collider2D[] objectsInRange = Physics2D.OverlapCircleAll(gameObject.transform.position, 0.1f);
            return objectsInRange.Where((collider) => collider.GetComponent<GridCell>() != null).Select(collider => collider.gameObject).FirstOrDefault();
        }

        public GameObject GetRightCell(GameObject o)
        {
            GridCell gridCell = GetGridCell(o).GetComponent<GridCell>();
            int col = gridCell.column + 1;
            // Returns null for the right wall, past column 4, and for the left wall, below 0.
            if (col == ColumnsAmount)
            {
                return null; // wall
            }

            return grid[col, gridCell.row];
        }

        public GameObject GetLeftCell(GameObject o)
        {
            GridCell gridCell = GetGridCell(o).GetComponent<GridCell>();
            int col = gridCell.column - 1;
            if (col < 0)
            {
                return null; // wall
            }

            return grid[col, gridCell.row];
        }

        private string GetCellName(int x, int y){
	        return "cell_" + x + "_" + y;
        }
        
        /// <summary>
        /// This overload looks cells up by child name instead of by physics, and returns null if
        /// none exists.
        /// </summary>
        public GridCell GetGridCell(int x, int y){
	        Transform t = this.transform.Find( GetCellName (x, y));
	        if (t != null){
		       return t.gameObject.GetComponent<GridCell>();
	        }
	        return null;
        }
        private void FillGrid(GameObject[,] gameObjects)
        {
            for (int x = 0; x < ColumnsAmount; x++)
            {
                for (int y = 0; y < RowsAmount; y++)
                {
                    Transform t = this.transform.Find( GetCellName (x, y));
                    GameObject cellObject = null;
                    // Existing children named cell_x_y are reused, so repeated edit-mode rebuilds
                    // do not pile up copies of the prefab.
                    if (t == null){
                      cellObject = Instantiate(cell);
                    }else {
                      cellObject = t.gameObject;
                    }
                    gameObjects[x, y] = cellObject;
                    cellObject.transform.parent = this.transform;

                    cellObject.name = string.Format("cell_{0}_{1}", x, y);
                    // Cells are centred in their slots. With Width 10, ColWidth is 2, so column 0
                    // is centred 1 unit from the left edge and column 1 3 units from it.
                    cellObject.transform.position = new Vector2(StartPosition.x +ColWidth / 2 + x * ColWidth,
                        StartPosition.y  - RowHeight / 2 - y *  RowHeight);
                    // Local scale is relative to the parent: 1/5 - 0.01 = 0.19 of the width and
                    // 1/3 - 0.01 of the height. This leaves small gaps between cells.
                    cellObject.transform.localScale = new Vector2(1f / ColumnsAmount - 0.01f, 1f / RowsAmount - 0.01f);

                    // The prefab must carry a GridCell component for the column and row to be set.
                    var gridCell = cellObject.GetComponent<GridCell>();
                    gridCell.column = x;
                    gridCell.row = y;
                }
            }
        }
        
        void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.green;
            
            DrawGrid();
        }
        
        /// <summary>
        /// Draws the grid's outline and its inner column and row lines as gizmos when the object is
        /// selected in the editor.
        /// </summary>
        void DrawGrid() {
	        
	        float columnWidth = ColWidth;
	        float rowHeight = RowHeight;
        
		        Gizmos.DrawWireCube(transform.position, new Vector3(Width, Height));
	        
	        for(int i=1; i<ColumnsAmount; i++) {
		        Gizmos.DrawLine(new Vector2(StartPosition.x + i * columnWidth, StartPosition.y),
                            new Vector2(StartPosition.x + i * columnWidth, StartPosition.y-Height));
	        }
	        
	        for(int j=1; j<RowsAmount; j++) {
		        Gizmos.DrawLine(new Vector2(StartPosition.x, StartPosition.y- j* rowHeight),
			        new Vector2(StartPosition.x + Width, StartPosition.y- j* rowHeight ));
	        }
        }
    }
}
