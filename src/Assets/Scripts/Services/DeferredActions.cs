using System.Collections.Generic;
using AssemblyCSharp.Interfaces;
using Assets.Scripts.World;
using UnityEngine;

namespace Assets.Scripts.Services
{
    public class DeferredActions : MonoBehaviour, IDeferredActions
    {
        /// <summary>
        /// Stack order means later deferred actions are replayed before earlier ones.
        /// </summary>
        readonly Stack<ActionArgs> actionArgses = new Stack<ActionArgs>();

        public DeferredActions()
        {
        }

        public void PushAction(ActionArgs actionArgs)
        {
            actionArgses.Push(actionArgs);
        }

        /// <summary>
        /// Most recently pushed action comes out first; returns null instead of throwing when
        /// nothing is pending.
        /// </summary>
        public ActionArgs PopAction()
        {
            if (actionArgses.Count > 0)
            {
                return actionArgses.Pop();
            }

            return null;
        }
    }
}
