/*
 * Scales a sprite so it fills the orthographic main camera's view, at start and optionally every
 * frame. It either stretches each axis on its own or uses one uniform factor that covers the whole
 * screen.
 */
using UnityEngine;

namespace Assets.Scripts.Components
{
    ///Adjust the scale of the "background" sprite to fit the device screen
    [ExecuteInEditMode, RequireComponent(typeof(SpriteRenderer))]
    public class AutoFitSprite : MonoBehaviour
    {
        public bool KeepAspectRatio;
        public bool ExecuteOnUpdate;
    
        
        void Start()
        {
            Resize(KeepAspectRatio);
        }

        void Update()
        {
            if (ExecuteOnUpdate)
            {
                Resize(KeepAspectRatio);
            }
        }

        void Resize(bool keepAspectRatio = false)
        {
            SpriteRenderer sprite = GetComponent<SpriteRenderer>();
            transform.localScale = new Vector3(1, 1, 1);

            float image_width = sprite.sprite.bounds.size.x;
            float image_height = sprite.sprite.bounds.size.y;

            float world_screen_height = Camera.main.orthographicSize * 2;
            // World width is world height times the screen aspect: orthographicSize 5 on 1920x1080
            // gives height 10 and width about 17.78.
            float world_screen_width = world_screen_height / Screen.height * Screen.width;
            Vector3 scale = new Vector3(1, 1, 1);
            if (keepAspectRatio)
            {
                // The larger of the two ratios wins so the sprite covers the screen and the other
                // axis overflows. For a 10x10 sprite, 1.778 beats 1, so both axes scale by 1.778.
                if (world_screen_width / image_width > world_screen_height / image_height)
                {
                    scale.x = world_screen_width / image_width;
                    scale.y = scale.x;
                }
                else
                {
                    scale.y = world_screen_height / image_height;
                    scale.x = scale.y;
                }
            }
            else
            {
                // Without aspect keeping, each axis gets its own factor, so the sprite may be
                // distorted.
                scale.x = world_screen_width / image_width;
                scale.y = world_screen_height / image_height;
            }

            transform.localScale = scale;
        }
    }
}
