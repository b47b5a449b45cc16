/*
 * Shows a level tile's star result through a child LevelStarsController and loads the level's
 * scene on click when the level is achieved. setLevel and Start may run in either order, so both
 * of them push the result to the stars controller.
 */
using Assets.Scripts.Global;
using Assets.Scripts.Global.Levels;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.Episodes
{
    public class LevelDescriptor : MonoBehaviour, IPointerClickHandler
    {
        private LevelStarsController _levelStarsController;

        [HideInInspector]
        public bool achieved = false;

        Level level;

        // Use this for initialization
        void Start()
        {
            _levelStarsController = GetComponentInChildren<LevelStarsController>();
            if (_levelStarsController != null)
            {
                // If setLevel ran before Start, the child was not found yet, so the stored level
                // is applied here; with no level the tile shows Fail.
                if (level != null)
                {
                    _levelStarsController.SetResult(achieved, level.result);
                }
                else
                {
                    _levelStarsController.SetResult(achieved, GamePlay.LevelResult.Fail);
                }
            }
        }

        public void setLevel(Level level)
        {
            // Expects a non-null level, since its flag is read at once.
            achieved = level.achieved;
            this.level = level;
            if (_levelStarsController != null)
            {
                _levelStarsController.SetResult(achieved, level.result);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // A click with no level set is ignored.
            if (level != null && level.achieved)
            {
                SceneManager.LoadScene(level.SceneName);
            }
        }
    }
}
