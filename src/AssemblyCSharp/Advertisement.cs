using AssemblyCSharp.Interfaces;
using UnityEngine;

namespace AssemblyCSharp
{
    /// <summary>
    /// ShowBeforeAttempt counts the attempts in PlayerPrefs and shows an ad at every attemptNumber-th one.
    /// </summary>
    public class Advertisement : MonoBehaviour, IAdvertisement
    {
        private const string AttemptsCounter = "attempts.counter";

        public void ShowBeforeAttempt(byte attemptNumber) {
            int attempts = PlayerPrefs.GetInt(AttemptsCounter) + 1;
            if (attempts >= attemptNumber) {
                UnityEngine.Advertisements.Advertisement.Show();
                attempts = 0;
            }
            PlayerPrefs.SetInt(AttemptsCounter, attempts);
        }
    }
}
