/*
 * Sends visibleRange as the _VisRange shader property to the materials of every SpriteRenderer
 * under this object, once per frame.
 */
using UnityEngine;

namespace Assets.Scripts.Components
{
    public class LazerPointing : MonoBehaviour
    {
        private Material[] _lazerShaders;
        public float visibleRange = 1;

        // Use this for initialization
        private void Start()
        {
            var spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
            _lazerShaders = new Material[spriteRenderers.Length];
            for (var i = 0; i < spriteRenderers.Length; i++)
            {
                // Reading .material gives each renderer its own material instance, so the value
                // does not change other objects that share the material.
                _lazerShaders[i] = spriteRenderers[i].material;
            }
        }

        // Update is called once per frame
        private void Update()
        {
            foreach (var lazerShader in _lazerShaders)
            {
                lazerShader.SetFloat("_VisRange", visibleRange);
            }
        }
    }
}
