using System.Collections;
using Assets.Scripts;
using Assets.Scripts.Animation;
using Assets.Scripts.Base;
using Assets.Scripts.GamePlay;
using UnityEngine;

/// <summary>
/// The player on the grid: moves to a neighbouring cell, one step a move, and holds the turn while
/// its motion or its death plays.
/// </summary>
public class PlayerController : TurnBasedModule
{
    private GridController gridController;
    private Animator animator;
    private GridCell currentCell;
    private IEnumerator motion;

    void Start()
    {
        gridController = FindObjectOfType<GridController>();
        animator = GetComponent<Animator>();
    }

    public int StepsCount { get; private set; }

    public bool IsDead { get; private set; }

    public bool InExit
    {
        get { return CurrentCell.isExit; }
    }

    /// <summary>
    /// The cell under the player until its first move or alignment.
    /// </summary>
    private GridCell CurrentCell
    {
        get
        {
            if (currentCell == null)
            {
                currentCell = gridController.GetGridCell(gameObject).GetComponent<GridCell>();
            }
            return currentCell;
        }
    }

    /// <summary>
    /// A living, resting player can go left or right in its row, or up or down in its column.
    /// </summary>
    public bool CanGoTo(GridCell cell)
    {
        if (IsDead || motion != null)
        {
            return false;
        }

        var from = CurrentCell;
        return cell.gameObject == gridController.GetLeftCell(from.gameObject)
               || cell.gameObject == gridController.GetRightCell(from.gameObject)
               || cell == gridController.GetGridCell(from.column, from.row - 1)
               || cell == gridController.GetGridCell(from.column, from.row + 1);
    }

    public void MoveTo(GridCell cell)
    {
        StepsCount++;
        MotionEnumerator move;
        if (cell.row == CurrentCell.row)
        {
            move = new HorizontalMotion(animator, transform, "move");
        }
        else if (cell.row < CurrentCell.row)
        {
            move = new UpMotion(animator, transform, "up");
        }
        else
        {
            move = new DownMotion(animator, transform, "down");
        }
        move.Go(cell.transform.position + cell.offset, cell.shadowType);
        motion = move;
        currentCell = cell;
    }

    public void Die()
    {
        if (GamePlayController.current.immortality)
        {
            return;
        }

        IsDead = true;
        var dead = new DeadAnimation(animator, transform);
        dead.Go(transform.position, CurrentCell.shadowType);
        motion = dead;
    }

    public void Align(GridCell cell)
    {
        transform.position = cell.transform.position + cell.offset;
        currentCell = cell;
    }

    /// <summary>
    /// Steps the running motion once a frame and holds the turn until it ends.
    /// </summary>
    public override bool TurnUpdate(GameState gameState)
    {
        if (motion != null && motion.MoveNext())
        {
            return true;
        }

        motion = null;
        return false;
    }
}
