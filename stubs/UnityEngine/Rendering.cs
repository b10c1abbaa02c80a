// Stand-in for the Unity engine (not available here): the orthographic camera, screen, textures
// and sprites (a plain renderer: captures are blank pixels of the right size), renderers,
// particle systems, audio (the log says which clip plays) and 2D box colliders.
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get { return StandInEngine.components.OfType<Camera>().FirstOrDefault(c => c && c.isActiveAndEnabled && c.tag == "MainCamera"); }
        }

        /// <summary>The camera being drawn, during Render.</summary>
        public static Camera current { get; private set; }
        public RenderTexture targetTexture { get; set; }
        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
        float UnitsPerPixel { get { return 2 * orthographicSize / pixelHeight; } }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - pixelWidth / 2f) * UnitsPerPixel, c.y + (position.y - pixelHeight / 2f) * UnitsPerPixel, c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3((position.x - c.x) / UnitsPerPixel + pixelWidth / 2f, (position.y - c.y) / UnitsPerPixel + pixelHeight / 2f, position.z - c.z);
        }

        /// <summary>Draws one frame into the target texture, with OnPreRender and OnPostRender around it.</summary>
        public void Render()
        {
            current = this;
            StandInEngine.SendToBehaviours(gameObject, "OnPreRender");
            if (targetTexture != null) targetTexture.renderedFrame = StandInEngine.frame;
            StandInEngine.SendToBehaviours(gameObject, "OnPostRender");
            current = null;
        }
    }

    public class Texture : Object
    {
        protected int w, h;
        public virtual int width { get { return w; } }
        public virtual int height { get { return h; } }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        /// <summary>The frame of the last render into this texture (-1: never drawn).</summary>
        public int renderedFrame = -1;

        public RenderTexture(int width, int height, int depth) { w = width; h = height; }
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Texture2D : Texture
    {
        /// <summary>The render texture the pixels were last read from, and whether Apply followed.</summary>
        public RenderTexture source;
        public bool applied;

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            w = width; h = height;
        }

        /// <summary>Copies a block of the active render texture; out-of-bounds reads fail as in Unity.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture from = RenderTexture.active;
            if (from == null || from.renderedFrame < 0)
            {
                Debug.LogError("ReadPixels was called to read pixels from system frame buffer, while not inside drawing frame.");
                return;
            }
            // Like Unity: a block reaching past the texture is an error, and only the part inside is read.
            if (source.x < 0 || source.y < 0 || source.xMax > from.width || source.yMax > from.height || destX < 0 || destY < 0)
                Debug.LogError("Trying to read pixels out of bounds");
            this.source = from;
            applied = false;
        }

        public void Apply() { applied = true; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            if (texture == null || rect.x < 0 || rect.y < 0 || rect.xMax > texture.width || rect.yMax > texture.height)
            {
                Debug.LogError("Could not create sprite: the rect lies outside the texture.");
                return null;
            }
            return new Sprite { texture = texture, rect = rect, name = "sprite" };
        }
    }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
    }

    public class Renderer : Component
    {
        Material instance;
        public Material material { get { return instance ?? (instance = new Material { name = name + " (Instance)" }); } set { instance = value; } }
    }

    /// <summary>Plays for duration seconds once its object is switched on with playOnAwake set; with
    /// disableWhenStopped (Unity's stop action "Disable") it then switches its object off.</summary>
    public class ParticleSystem : Component
    {
        public bool playOnAwake { get; set; }
        public float duration = 1f;
        public bool disableWhenStopped;
        bool isPlaying;
        float time;
        int seenFrame = -2;

        internal void Advance(float deltaTime)
        {
            if (seenFrame != StandInEngine.frame - 1 && playOnAwake) { isPlaying = true; time = 0; }
            seenFrame = StandInEngine.frame;
            if (!isPlaying) return;
            time += deltaTime;
            if (time < duration) return;
            isPlaying = false;
            if (disableWhenStopped) gameObject.SetActive(false);
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log("Audio: " + name + " plays " + clip?.name);
        }

        public void Stop()
        {
            if (isPlaying) Debug.Log("Audio: " + name + " stops");
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale) { Debug.Log("Audio: " + clip?.name); }
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics2D
    {
        /// <summary>With a zero direction: the first active box collider that contains the point.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            foreach (BoxCollider2D box in StandInEngine.components.OfType<BoxCollider2D>().ToList())
            {
                if (!box || !box.isActiveAndEnabled) continue;
                Vector3 p = box.transform.position, s = box.transform.lossyScale;
                float cx = p.x + box.offset.x * s.x, cy = p.y + box.offset.y * s.y;
                float hw = System.Math.Abs(box.size.x * s.x) / 2, hh = System.Math.Abs(box.size.y * s.y) / 2;
                if (origin.x >= cx - hw && origin.x <= cx + hw && origin.y >= cy - hh && origin.y <= cy + hh)
                    return new RaycastHit2D { collider = box };
            }
            return new RaycastHit2D();
        }
    }
}
