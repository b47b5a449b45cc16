// Stand-in for the Unity engine (not Unity's code): cameras, renderers, sprites, materials, gizmos,
// sound and animators as data, with nothing drawn or played.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Component
    {
        public float orthographicSize { get; set; } = 5f;

        /// <summary>
        /// Returns the first camera found, with none of the MainCamera tag check the engine makes.
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>();

        private float UnitsPerPixel => 2 * orthographicSize / Screen.height;

        /// <summary>
        /// Always maps as an orthographic camera, since this stub has no perspective projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var c = transform.position;
            return new Vector3((w.x - c.x) / UnitsPerPixel + Screen.width / 2f, (w.y - c.y) / UnitsPerPixel + Screen.height / 2f, w.z - c.z);
        }
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; }

        public int height { get; }
    }

    public class TextAsset : Object
    {
        internal TextAsset(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public byte[] bytes { get; }
    }

    public class Sprite : Object
    {
        public Bounds bounds { get; private set; }

        /// <summary>Sized in world units of pixelsPerUnit pixels, centred on the pivot.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            var size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit);
            var center = new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y);
            return new Sprite { bounds = new Bounds(center, size), name = texture.name };
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string propertyName, float value) => floats[propertyName] = value;

        public float GetFloat(string propertyName) => floats.TryGetValue(propertyName, out var value) ? value : 0;
    }

    public class Renderer : Component
    {
        [NonSerialized] private Material instance;

        /// <summary>This renderer's own material, made on first use.</summary>
        public Material material => instance ?? (instance = new Material());

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;

        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                var scale = transform.lossyScale;
                var size = Vector3.Scale(sprite.bounds.size, scale);
                return new Bounds(transform.position + Vector3.Scale(sprite.bounds.center, scale),
                                  new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z)));
            }
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawWireCube(Vector3 center, Vector3 size) => Engine.Drawn.Add(("WireCube", center, size, color));

        public static void DrawLine(Vector3 from, Vector3 to) => Engine.Drawn.Add(("Line", from, to, color));
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip { get; set; }

        public bool isPlaying { get; private set; }

        /// <summary>
        /// Only sets the flag, so nothing plays and isPlaying never goes back to false, unlike the
        /// engine when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class AnimationClip : Object
    {
        public float length { get; internal set; }
    }

    public class AnimatorControllerParameter
    {
        public string name { get; internal set; }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; internal set; }

        internal AnimatorControllerParameter[] parameters;
    }

    public struct AnimatorStateInfo
    {
        public float speed { get; internal set; }
    }

    /// <summary>Keeps the parameters a controller has; runs no state machine.</summary>
    public class Animator : Component
    {
        [NonSerialized] private Dictionary<int, object> values;

        private Dictionary<int, object> Values => values ?? (values = new Dictionary<int, object>());

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public float speed { get; set; } = 1f;

        public AnimatorControllerParameter[] parameters =>
            runtimeAnimatorController?.parameters ?? new AnimatorControllerParameter[0];

        /// <summary>
        /// Ids from this hash need not equal the ones the engine gives for the same name.
        /// </summary>
        public static int StringToHash(string name) => name.Aggregate(17, (hash, c) => unchecked(hash * 31 + c));

        /// <summary>
        /// Reports the animator's speed, whereas in the engine this is the speed of the current
        /// state.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { speed = speed };

        public void SetTrigger(string name) => SetTrigger(StringToHash(name));

        /// <summary>
        /// A trigger stays set, since no transition here consumes it as the engine's transitions
        /// do.
        /// </summary>
        public void SetTrigger(int id) => Set(id, true);

        public void SetBool(string name, bool value) => Set(StringToHash(name), value);

        public bool GetBool(string name) => Values.TryGetValue(StringToHash(name), out var v) && (bool)v;

        public void SetInteger(string name, int value) => Set(StringToHash(name), value);

        public int GetInteger(string name) => Values.TryGetValue(StringToHash(name), out var v) ? (int)v : 0;

        /// <summary>As in the engine, a name the controller has no parameter for changes nothing.</summary>
        private void Set(int id, object value)
        {
            if (parameters.Any(p => StringToHash(p.name) == id))
            {
                Values[id] = value;
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }
}
