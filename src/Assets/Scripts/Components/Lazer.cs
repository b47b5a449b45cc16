/*
 * Each frame, casts a ray along the facing of its parent and shortens the child LazerPointing beam
 * to reach what it hits. While the PlayerController it found at start is alive, the beam ends at
 * the hit object. Otherwise it is shown at full length.
 */
using UnityEngine;

namespace Assets.Scripts.Components
{
    public class Lazer : MonoBehaviour
    {
        private const float RaycastDistance = 20f;
        private LazerPointing _lazerPointing;
        private SpriteRenderer _lazerPointingRenderer;
        private PlayerController _player;

        // Use this for initialization
        private void Start()
        {
            _lazerPointing = GetComponentInChildren<LazerPointing>();
            _lazerPointingRenderer = _lazerPointing.gameObject.GetComponent<SpriteRenderer>();
            _player = FindObjectOfType<PlayerController>();
        }

        // Update is called once per frame
        private void Update()
        {
            int defaultLayer = LayerMask.NameToLayer("Default");
            // Only the sign of the parent's x scale matters after normalizing, so flipping the
            // parent horizontally flips the beam direction.
            Vector2 direction = new Vector2(transform.parent.localScale.x, 0).normalized;
            // The layer mask limits hits to colliders on the Default layer.
            RaycastHit2D hit = Physics2D.Raycast(transform.position, direction, RaycastDistance, 1 << defaultLayer);

            if (hit.collider != null && !_player.IsDead)
            {
                var distance = Mathf.Abs(hit.point.x - transform.position.x);
                SpriteRenderer hitRenderer = hit.transform.GetComponent<SpriteRenderer>();

                if (hitRenderer != null)
                {
                    float epsilon = hitRenderer.bounds.size.x / 2.1f;
                    // Visibility is the hit distance plus just under half the target's width, as a
                    // 0 to 1 fraction of the beam sprite width. For example, distance 3, target
                    // width 2.1 (epsilon 1) and beam width 8 give 0.5.
                    var visibility = Mathf.InverseLerp(0, _lazerPointingRenderer.bounds.size.x, distance + epsilon);
                    _lazerPointing.visibleRange = visibility;
                }
            }
            else
            {
                // If there is a hit but the target has no SpriteRenderer, the previous
                // visibleRange is kept.
                _lazerPointing.visibleRange = 1;
            }
        }
    }
}
