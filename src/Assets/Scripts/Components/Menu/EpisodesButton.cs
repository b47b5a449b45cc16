/*
 * On click, asks the current GamePlayController to open the episodes view.
 */
using Assets.Scripts;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Components.Menu
{
    public class EpisodesButton : MonoBehaviour, IPointerClickHandler
    {
        public void OnPointerClick(PointerEventData eventData)
        {
            GamePlayController.current.Episodes();
        }
    }
}
