using System;
using System.Collections.Concurrent;
using UnityEngine;

namespace Assets.Scripts.Base
{
    /// <summary>
    /// Runs functions queued from other threads (timers) on the main thread, in its Update.
    /// </summary>
    public class MainThread : MonoBehaviour
    {
        private static readonly ConcurrentQueue<Func<object>> calls = new ConcurrentQueue<Func<object>>();

        public static void Call(Func<object> function)
        {
            calls.Enqueue(function);
        }

        void Update()
        {
            Func<object> function;
            while (calls.TryDequeue(out function))
            {
                function();
            }
        }
    }
}
