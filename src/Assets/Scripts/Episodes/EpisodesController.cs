/*
 * Lays out a horizontal strip of episode tiles from the current scenario and opens the game menu
 * after one touch is held for about a second without dragging. Start places one prefab per
 * accessible episode, sets the ScrollableView's item size and bounds, and subscribes to its drag
 * event. Update then arms or stops a one-shot timer each frame, and the timer's callback reaches
 * the menu through MainThread.Call.
 */
using Assets.Scripts.Base;
using Assets.Scripts.Components;
using Assets.Scripts.Global;
using Assets.Scripts.Global.Input;
using System;
using System.Timers;
using UnityEngine;

namespace Assets.Scripts.Episodes
{
    [RequireComponent(typeof(ScrollableView))]
    public class EpisodesController : MonoBehaviour
    {
        [SerializeField] GameObject episodePrefab;
        private ScrollableView scrollableView;
        private Timer menuTimer = new Timer();

        // Use this for initialization
        void Start()
        {
            scrollableView = GetComponent<ScrollableView>();

            var scenario = LevelsManager.Instance.Scenario;

            // Running x offset: each tile starts where the previous one ended.
            var px = 0f;
            var count = scenario.Episodes.Count;
            for (var i = 0; i < count; i++)
            {
                if (i < scenario.Episodes.Count)
                {
                    var episode = scenario.Episodes[i];

                    if (episode.isAccessible)
                    {
                        var e = Instantiate(episodePrefab);

                        e.transform.parent = gameObject.transform;
                        e.transform.localPosition = new Vector3(px, 0, 0);
                        // EndPosition keeps the negated offset of the newest tile, so after the
                        // loop it points at the last one; e.g. widths 2, 2, 2 place tiles at 0, 2,
                        // 4 and leave EndPosition at (-4, 0, 0).
                        scrollableView.EndPosition = new Vector3(-px, 0, 0);


                        var w = e.GetComponent<SpriteRenderer>().bounds.size.x;
                        // Overwritten per tile, so the view keeps the width of the last tile
                        // placed.
                        scrollableView.ItemSize = w;
                        px += w;

                        var descriptor = e.GetComponent<EpisodeDescriptor>();
                        // The number is the index in the full episode list plus one, so skipped
                        // episodes still use up a number: if the second is inaccessible, the
                        // visible tiles read 1 and 3.
                        descriptor.setEpisode(episode, i + 1);
                    }
                }
                else
                {
                    var e = Instantiate(episodePrefab);
                    e.transform.parent = gameObject.transform;
                    e.transform.localPosition = new Vector3(px, 0, 0);
                    scrollableView.EndPosition = new Vector3(-px, 0, 0);

                    var w = e.GetComponent<SpriteRenderer>().bounds.size.x;
                    scrollableView.ItemSize = w;
                    px += w;
                }
            }
            scrollableView.StartPosition = scrollableView.gameObject.transform.position;
            scrollableView.MoveToEnd();

            scrollableView.StartDragging += ScrollableViewOnStartDragging;

            menuTimer = new Timer();
            menuTimer.AutoReset = false;
            menuTimer.Interval = 1000.0;
            menuTimer.Elapsed += MenuTimer_Elapsed;
        }

        private void ScrollableViewOnStartDragging(object sender, EventArgs eventArgs)
        {
            menuTimer.Stop();
        }

        /// <summary>
        /// Elapsed runs on a thread-pool thread, so ShowMenu is passed to MainThread.Call instead
        /// of touching Unity objects here.
        /// </summary>
        private void MenuTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            menuTimer.Stop();
            MainThread.Call(ShowMenu);
        }

        private object ShowMenu()
        {
            GamePlayController.current.ShowMenu();
            return null;
        }

        void OnDestroy()
        {
            menuTimer.Dispose();
        }
        // Update is called once per frame
        void Update ()
        {
			// Exactly one touch with no drag keeps the timer running; any other touch count stops
			// it, so lifting the finger or adding a second one before the second passes cancels
			// the menu.
			if (TouchManager.TouchCount == 1 && !scrollableView.dragStarted)
            {
                // Two finger touch must be canceled
                menuTimer.Start();
            }
            else
            {

                menuTimer.Stop();
            }

            if(scrollableView.dragStarted)
			{
				menuTimer.Stop();
			}
        }
    }
}
