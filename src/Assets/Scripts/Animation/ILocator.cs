/*
 * Exposes an object's bounds together with its previous and target grid cells.
 */
using UnityEngine;

namespace Assets.Scripts.Animation
{
    public interface ILocator
    {
        Bounds GetBounds();

        GridCell TargetCell { get; }

        GridCell PrevCell { get; }
    }
}
