/*
 * Keeps only one object with this component, which survives scene loads. When a second one awakes,
 * the existing instance's IConditionalSingleton decides which object to destroy.
 */
using System;
using Object = UnityEngine.Object;
using UnityEngine;

namespace Assets.Scripts.Components
{
    ///Use this component to create singleton. Only one instance of element with this component will exists
    public class Singleton : MonoBehaviour
    {
        private static Singleton _instance;

        public static Singleton Instance
        {
            get { return _instance; }
        }

        private void Awake()
        {          
            if (_instance != null && _instance != this) {       
                var conditionalSingleton = _instance.GetComponent<IConditionalSingleton>();
                // The existing instance decides. If it allows replacement, it is destroyed and the
                // newcomer becomes the instance.
                if (conditionalSingleton.CanReplaceInstance(this.gameObject))
                {
                    Destroy(_instance.gameObject);
                    _instance = this;
                }
                else
                {           
                    Destroy(this.gameObject);
                    // Returning here keeps the rejected duplicate from being marked
                    // DontDestroyOnLoad.
                    return;
                }
            }else {
                _instance = this;
            }

            // The surviving instance is kept across scene loads.
            DontDestroyOnLoad (this.gameObject);
        }
    }
}
