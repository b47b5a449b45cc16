/*
 * Shows one to three star objects for a finished level, based on the rating OutcomeEvaluator gives
 * for the step count.
 */
using Assets.Scripts.GamePlay;
using Assets.Scripts.Global;
using UnityEngine;

namespace Assets.Scripts.Components
{
    public class ResultPane : MonoBehaviour
    {
        public void Evaluate(int stepsQuantity)
        {
            LevelResult result = OutcomeEvaluator.Evaluate(stepsQuantity);
            // The first star is always shown. The second and third need ratings above Low and
            // above Middle.
            transform.Find("1s").gameObject.SetActive(true);
            if (result > LevelResult.Low)
            {
                transform.Find("2s").gameObject.SetActive(true);
            }
            if (result > LevelResult.Middle)
            {
                transform.Find("3s").gameObject.SetActive(true);
            }
        }
    }
}
