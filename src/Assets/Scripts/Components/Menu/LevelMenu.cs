/*
 * Controls the in-level menu. A shared timer calls GamePlayController.ShowMenu one second after
 * Waiting is called, unless StopWaiting cancels it first. While the menu is active, a tap outside
 * its sprite area resumes the game.
 */
using System.Timers;
using Assets.Scripts.Base;
using Timer = System.Timers.Timer;
using MainThread = Assets.Scripts.Base.MainThread;
using UnityEngine;

namespace Assets.Scripts.Components.Menu
{
    public class LevelMenu : MonoBehaviour
    {
        /// <summary>
        /// The timer is static, so every LevelMenu shares one pending show request.
        /// </summary>
        private static Timer timer;
        private Vector3 menuPosition;
        private Vector3 menuSize;
        private Vector2 deltaSprite;
        private static int ShowMenuDelay = 1000;

        /// <summary>
        /// The 1000 ms timer is created stopped. It starts only through Waiting.
        /// </summary>
        static LevelMenu()
        {
            timer = new Timer();
            timer.AutoReset = true;
            timer.Interval = ShowMenuDelay;
            timer.Elapsed += TimerOnElapsed;
            timer.Stop();
        }
        
        
        private void Start()
        {
            menuPosition = gameObject.transform.position;
            SpriteRenderer sprite = gameObject.GetComponent<SpriteRenderer>();
            menuSize = sprite.bounds.size;
            // Shrinks the tappable area by 1 world unit horizontally and 0.8 vertically, compared
            // with the sprite's half size.
            deltaSprite = new Vector2(1f, 0.8f);
        }

        
        private static void TimerOnElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            // Stopping inside the handler makes the auto-resetting timer fire once per Waiting
            // call.
            timer.Stop();
            // Elapsed runs on a thread-pool thread, not Unity's main thread, so the menu call is
            // routed through MainThread.Call.
            MainThread.Call(ShowMenu);
        }

        private static object ShowMenu()
        {
            GamePlayController.current.ShowMenu();
            return null;
        }
        
        
        
        void Update()
        {
            // When user taps outside the menu, the level resumes
            if (Input.GetMouseButtonDown(0))
            {
                bool canClose = false;
                Vector3 tapPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // A tap counts as inside when both absolute coordinates fall within the shrunk
                // half size plus the menu position. Taps inside leave the menu open, and any other
                // tap resumes.
                if (Mathf.Abs(tapPosition.x) < menuSize.x / 2 + menuPosition.x - deltaSprite.x &&  Mathf.Abs(tapPosition.y) < menuSize.y / 2 + menuPosition.y - deltaSprite.y )
                {
                    canClose = true;
                }
                if (!canClose)
                {
                    GamePlayController.current.ResumeGame();
                }
            }
        }

        


        public static void Waiting()
        {
           timer.Start();
        }

        public static void StopWaiting()
        {
            timer.Stop();
        }
    }
}
