/*
 * Renders a level's outcome as a star sprite and tints both this object and its parent to show
 * whether the level is achieved.
 */
using Assets.Scripts.GamePlay;
using UnityEngine;

namespace Assets.Scripts.Episodes
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class LevelStarsController : MonoBehaviour
    {
        SpriteRenderer _spriteRenderer;

        [SerializeField] private Sprite _stars1;
        [SerializeField] private Sprite _stars2;
        [SerializeField] private Sprite _stars3;

        [SerializeField] private Color _activeColor = new Color(1f, 1f, 1f, 1f);

        [SerializeField] private Color _inactiveColor = new Color(0.5f, 0.5f, 0.5f, 0.8f);

        // Use this for initialization
        void Start()
        {
            _spriteRenderer = GetComponent<SpriteRenderer>();
        }


        public void SetResult(bool achieved, LevelResult result)
        {
            // SetResult can be called before Start, so the renderer is fetched here when needed.
            if (_spriteRenderer == null)
                _spriteRenderer = GetComponent<SpriteRenderer>();

            gameObject.GetComponent<SpriteRenderer>().color = achieved ? _activeColor : _inactiveColor;
            // The parent must also carry a SpriteRenderer; the tile and its stars share one tint.
            transform.parent.gameObject.GetComponent<SpriteRenderer>().color = achieved ? _activeColor : _inactiveColor;

            // An unachieved level always shows no stars, whatever result it carries.
            if (!achieved)
                result = LevelResult.Fail;

            // High, Middle and Low map to three, two and one stars; Fail clears the sprite, and
            // any value not listed keeps the current sprite.
            switch (result)
            {
                case LevelResult.Fail:
                    _spriteRenderer.sprite = null;
                    break;
                case LevelResult.High:
                    _spriteRenderer.sprite = _stars3;
                    break;
                case LevelResult.Middle:
                    _spriteRenderer.sprite = _stars2;
                    break;
                case LevelResult.Low:
                    _spriteRenderer.sprite = _stars1;
                    break;
            }
        }
    }
}
