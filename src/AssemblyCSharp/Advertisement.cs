using AssemblyCSharp.Interfaces;
using UnityEngine;

namespace AssemblyCSharp
{
    /// <summary>
    /// ShowBeforeAttempt has an empty body, so calling it has no effect.
    /// </summary>
    public class Advertisement : MonoBehaviour, IAdvertisement
    {
        private const string AttemptsCounter = "attempts.counter";

        public void ShowBeforeAttempt(byte attemptNumber) {
        }
    }
}
