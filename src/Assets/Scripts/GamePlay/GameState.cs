/*
 * Lists the game's states with explicit values 0 to 5, which fixes the integer behind each state.
 */
using Assets.Scripts.Services;
using Assets.Scripts.World;

namespace Assets.Scripts.GamePlay
{
    /// <summary>Game states</summary>
    public enum GameState
    {
        Move = 0,
        Waiting = 1,
        ResultEvaluation = 2,
        ShowResult = 3,
        GameOver = 4,
        NextLevel=5,
    }
}
