/*
 * Raises OnTapped, with the GameObject as sender, on every frame the primary mouse button is held
 * down, so listeners can be called on many consecutive frames.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Components
{
    public class Confirmation : MonoBehaviour
    {
        public event EventHandler OnTapped;
        
        // Update is called once per frame
        void Update ()
        {
            if (Input.GetMouseButton (0)) {
                if (OnTapped != null) {
                    OnTapped (this.gameObject, System.EventArgs.Empty);
                }
            }
        }
    }
}
