/*
 * Declares a check on whether a given GameObject may replace the current instance.
 */
using UnityEngine;

namespace Assets.Scripts.Components
{
    public interface IConditionalSingleton
    {
        bool CanReplaceInstance(GameObject newInstance); 
    }
}
