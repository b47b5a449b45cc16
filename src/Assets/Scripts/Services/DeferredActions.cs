using System.Collections.Generic;
using AssemblyCSharp.Interfaces;
using Assets.Scripts.World;
using UnityEngine;

namespace Assets.Scripts.Services
{
    public class DeferredActions : MonoBehaviour, IDeferredActions
    {
        /// <summary>
        /// Queue order means deferred actions are replayed in the order they were pushed.
        /// </summary>
        readonly Queue<ActionArgs> actionArgses = new Queue<ActionArgs>();

        public DeferredActions()
        {
        }

        public void PushAction(ActionArgs actionArgs)
        {
            actionArgses.Enqueue(actionArgs);
        }

        /// <summary>
        /// Earliest pushed action comes out first; returns null instead of throwing when
        /// nothing is pending.
        /// </summary>
        public ActionArgs PopAction()
        {
            if (actionArgses.Count > 0)
            {
                return actionArgses.Dequeue();
            }

            return null;
        }
    }
}
