/*
 * On click, tells the current GamePlayController to quit.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Components.Menu
{
    public class ExitButton : MonoBehaviour, IPointerClickHandler
    {
        public void OnPointerClick(PointerEventData eventData)
        {
            GamePlayController.current.Quit();
        }
    }
}
