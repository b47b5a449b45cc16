/*
 * Abstracts touch input as the current touch count and a single touch position.
 */
using UnityEngine;

namespace Assets.Scripts.Global.Input
{
    public interface ITouch
    {
        int TouchCount { get; }

        Vector2 TouchPosition { get; }
    }
}
