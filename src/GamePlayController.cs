/*
 * Runs a level's turn loop. Each frame it updates every TurnBasedModule in the inherited scripts
 * list with a shared static game state, and it advances that state once no module reports work in
 * progress. Grid clicks start a player move at once while waiting; otherwise they are queued in
 * IDeferredActions and replayed when the state is Waiting again. After ShowResult, a death reloads
 * the scene, while reaching the exit saves the result and loads the next level.
 */
using Assets.Scripts;
using Assets.Scripts.Base;
using Assets.Scripts.GamePlay;
using Assets.Scripts.Global;
using Assets.Scripts.Global.Levels;
using Assets.Scripts.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using AssemblyCSharp.Interfaces;

[RequireComponent(typeof(IDeferredActions))]
[RequireComponent(typeof(IAdvertisement))]
public class GamePlayController : BaseController
{
    private const int AttemptsBeforeAdvertisement = 15; // Number of level attempts before advertisement is shown
    /// <summary>
    /// Static, so it outlives a scene reload; Start sets it back to Waiting.
    /// </summary>
    private static GameState gameState;

    [SerializeField] GameObject menu;

    private GridController gridController;
    private IDeferredActions deferredActions;
    private PlayerController playerController;
    private IAdvertisement advertisement;

    public bool immortality = false;

    public static GamePlayController current
    {
        get;
        private set;
    }

    /// <summary>
    /// Buffers for AddModule and RemoveModule. Changing a List inside a foreach throws, and scripts
    /// is enumerated during Update, so these changes wait until the loop ends.
    /// </summary>
    private readonly List<TurnBasedModule> deferredAdd = new List<TurnBasedModule>();

    private readonly List<TurnBasedModule> deferredRemove = new List<TurnBasedModule>();

	void Start ()
	{
	    current = this;

        gridController = FindObjectOfType<GridController>();
	    playerController = FindObjectOfType<PlayerController>();
	    deferredActions = GetComponent<IDeferredActions>();
	    advertisement = GetComponent<IAdvertisement>();

        if (gridController)
            gridController.OnCellClick += OnCellClick;

	    gameState = GameState.Waiting;
	}


    private void OnCellClick(object sender, CellClickEventArgs cellClickEventArgs)
    {
        // Clicks made while paused are dropped, not queued.
        if (isPaused)
            return;

        // First() throws if scripts holds no PlayerController.
        var player = scripts.OfType<PlayerController>().First();

        if (gameState == GameState.Waiting)
        {
            // While waiting, a click on an unreachable cell is dropped rather than queued.
            if (player.CanGoTo(cellClickEventArgs.Cell))
            {
                gameState = GameState.Move;
                player.MoveTo(cellClickEventArgs.Cell);
            }
        }
        else
        {
            deferredActions.PushAction(new MoveActionArgs(cellClickEventArgs.Cell));
        }
    }

    void Update()
    {
        if (scripts != null)
        {
            bool moveInProgress = false;
            
            foreach (var turnBased in scripts.OfType<TurnBasedModule>())
            {
                // Queued moves are replayed only when the loop reaches the PlayerController;
                // modules after it in the same pass already see the Move state.
                if (gameState == GameState.Waiting && turnBased.GetType() == typeof(PlayerController))
                {
                    var moveArgs = deferredActions.PopAction() as MoveActionArgs;
                    if (moveArgs != null)
                    {
                        var player = (PlayerController)turnBased;
                        // A replayed move whose cell is no longer reachable is discarded, since it
                        // was already popped.
                        if (player.CanGoTo(moveArgs.GridCell))
                        {
                            gameState = GameState.Move;
                            player.MoveTo(moveArgs.GridCell);
                        }
                    }
                }

                // Destroyed modules are skipped without calling TurnUpdate; any single true keeps
                // the state unchanged for this frame.
                moveInProgress |= !turnBased.IsDestroyed && turnBased.TurnUpdate(gameState);
            }

            // E.g. after a move, each idle frame steps Move to ResultEvaluation, then to
            // ShowResult, then to Waiting, GameOver or NextLevel.
            if (!moveInProgress)
                gameState = GetNextState(gameState);

            while (deferredAdd.Count > 0)
            {
                scripts.Add(deferredAdd[0]);
                deferredAdd.RemoveAt(0);
                // Re-sorted after each insert so that update order follows CompareModulesByOrder.
                scripts.Sort(CompareModulesByOrder);
            }

            while (deferredRemove.Count > 0)
            {
                scripts.Remove(deferredRemove[0]);
                deferredRemove.RemoveAt(0);
            }
        }
    }

    public void AddModule(TurnBasedModule module)
    {
        deferredAdd.Add(module);
    }

    public void RemoveModule(TurnBasedModule module)
    {
        deferredRemove.Add(module);
    }

    private GameState GetNextState(GameState state)
    {
        switch (state)
        {
            case GameState.Waiting:
                return GameState.Waiting;

            case GameState.Move:
                return GameState.ResultEvaluation;

            case GameState.ResultEvaluation:
                return GameState.ShowResult;

            case GameState.ShowResult:
                // Death is checked before the exit, so dying on the exit counts as game over.
                if (playerController.IsDead)
                {
                    // This record is built but not passed anywhere.
                    var levelPassItem = CreateLevelPassItem(LevelResult.Fail);

                    return GameState.GameOver;
                }

                if (playerController.InExit) return GameState.NextLevel;
                return GameState.Waiting;

            case GameState.GameOver:
                {
                    // Both end states pass the fixed attempt threshold to the advertisement before
                    // changing scene.
                    if (advertisement != null)
                    {
                        advertisement.ShowBeforeAttempt(AttemptsBeforeAdvertisement);
                    }
                    var activeScene = SceneManager.GetActiveScene();
                    SceneManager.LoadScene(activeScene.name, LoadSceneMode.Single);
                    return GameState.Waiting;
                }
            case GameState.NextLevel:
                {
                    string nextLevel = LevelsManager.Instance.GetNextLevel();
                    // The saved grade comes from OutcomeEvaluator applied to the player's step
                    // count.
                    LevelsManager.Instance.SaveResult(CreateLevelPassItem(OutcomeEvaluator.Evaluate(playerController.StepsCount)));

                    if (advertisement != null)
                    {
                        advertisement.ShowBeforeAttempt(AttemptsBeforeAdvertisement);
                    }
                    // If the next scene cannot be loaded, the current one is restarted instead.
                    if (Application.CanStreamedLevelBeLoaded(nextLevel))
                    {
                        SceneManager.LoadScene(nextLevel);
                    }
                    else
                    {
                        Debug.Log("Could not load scene " + nextLevel + ". The active scene will be reloaded.");
                        SceneManager.LoadScene(SceneManager.GetActiveScene().name, LoadSceneMode.Single);
                    }
                    return GameState.Waiting;
                }

            default: throw new NotImplementedException("Unexpected game state: " + state);
        }
    }

    /// <summary>
    /// Records the current run: steps taken, active scene name, UTC time, device identifier and
    /// platform name.
    /// </summary>
    private LevelPassItem CreateLevelPassItem(LevelResult levelResult)
    {
        var levelPassItem = new LevelPassItem();
        levelPassItem.StepsQuantity = playerController.StepsCount;
        levelPassItem.LevelName = SceneManager.GetActiveScene().name;
        levelPassItem.LevelPassingDate = DateTime.UtcNow; 
        levelPassItem.LevelResult = levelResult;
        levelPassItem.DeviceIdentifier = SystemInfo.deviceUniqueIdentifier;
        levelPassItem.RuntimePlatform = Application.platform.ToString();
        return levelPassItem;
    }

    public void ShowMenu()
    {
        Pause();
        menu.SetActive(true);
    }

    public void ResumeGame()
    {
        Resume();
        menu.SetActive(false);
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void Episodes()
    {
        LevelsManager.LoadEpisodes();
    }
}
