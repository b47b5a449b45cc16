/*
 * A grid tile that passes pointer clicks, wrapped in event args holding itself, to the
 * GridController found among its parents. It sets LevelMenu waiting on press and clears it on
 * release, click and Start. Row, column, shadow type, offset and exit flag are plain data on the
 * component. AlignPlayer asks a scene PlayerController, if there is one, to align to this cell.
 */
using Assets.Scripts.Animation;
using Assets.Scripts.Components.Menu;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts
{
    public class GridCell : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
    {
        private GridController gridController;

        #region GridCell Data
        public int row;
        public int column;
        public ShadowType shadowType;

        [SerializeField]
        public Vector3 offset;

        [SerializeField]
        public bool isExit;
        #endregion

        void Start()
        {
            gridController = GetComponentInParent<GridController>();
            LevelMenu.StopWaiting();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            LevelMenu.StopWaiting();
            gridController.CellClick(new CellClickEventArgs(this));
        }

        public void AlignPlayer()
        {
            PlayerController player = FindObjectOfType<PlayerController>();
            if (player != null)
            {
                player.Align(this);
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            LevelMenu.Waiting();
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            LevelMenu.StopWaiting();
        }

    }
}
