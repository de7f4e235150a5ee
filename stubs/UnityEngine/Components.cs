// Stand-in for Unity's built-in components and assets: an orthographic Camera with real coordinate
// conversions, and renderers, Animator, ParticleSystem, rigidbodies (with plain gravity), colliders and
// audio as state holders. Plain C# written for this project, not Unity's code.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        public static Camera main
        {
            get
            {
                return allCameras.FirstOrDefault(c => c.CompareTag("MainCamera"));
            }
        }
        public static Camera[] allCameras
        {
            get { return EngineLoop.AllGameObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Camera>()).Where(c => c.enabled).ToArray(); }
        }
        public float aspect { get { return pixelRect.height == 0f ? 1f : pixelRect.width / pixelRect.height; } }
        public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = orthographicSize, w = orthographicSize * aspect;
            return new Vector3(local.x / (2f * w) + 0.5f, local.y / (2f * h) + 0.5f, local.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float h = orthographicSize, w = orthographicSize * aspect;
            var local = new Vector3((v.x - 0.5f) * 2f * w, (v.y - 0.5f) * 2f * h, v.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 ViewportToScreenPoint(Vector3 v) { var r = pixelRect; return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z); }
        public Vector3 ScreenToViewportPoint(Vector3 s) { var r = pixelRect; return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z); }
        public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }
        public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
    }

    public class Texture : Object
    {
        [SerializeField] protected int m_Width = 4, m_Height = 4;
        public virtual int width { get { return m_Width; } }
        public virtual int height { get { return m_Height; } }
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    /// <summary>A blank image of the given size; pixels are kept so that Get/SetPixels round trip.</summary>
    public class Texture2D : Texture
    {
        Color[] _pixels;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            m_Width = width;
            m_Height = height;
            _pixels = new Color[width * height];
        }
        public Color[] GetPixels() { return (Color[])_pixels.Clone(); }
        public void SetPixels(Color[] colors) { _pixels = (Color[])colors.Clone(); }
        /// <summary>
        /// ReadPixels has an empty body in this stub, so the texture keeps its pixels, unlike
        /// Unity, which copies the given rectangle of the active render target into the texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
        public void Apply() { }
        /// <summary>
        /// Only the size is read from PNG data, and every pixel is reset to the default colour,
        /// whereas Unity decodes the pixels and also accepts JPG; here any data that fails the PNG
        /// check returns false.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            // PNG: width and height are big-endian ints at offsets 16 and 20.
            if (data != null && data.Length > 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                m_Width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
                m_Height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
                _pixels = new Color[m_Width * m_Height];
                return true;
            }
            return false;
        }
        /// <summary>
        /// The PNG is built from width and height alone, so pixels set with SetPixels are not
        /// encoded, unlike Unity's EncodeToPNG.
        /// </summary>
        public byte[] EncodeToPNG() { return Png.Blank(m_Width, m_Height); }
    }

    public sealed class Sprite : Object
    {
        public Sprite() { }
        public Sprite(string name) { this.name = name; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        /// <summary>
        /// The rect, pivot and pixelsPerUnit are ignored and the texture is not kept; the sprite
        /// gets only the texture's name.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { name = texture == null ? "" : texture.name };
        }
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class RuntimeAnimatorController : Object
    {
        public RuntimeAnimatorController(string name) { this.name = name; }
    }

    /// <summary>Holds the controller and the parameters that the game sets.</summary>
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
        public void SetInteger(string name, int value) { _parameters[name] = value; }
        public int GetInteger(string name) { return _parameters.TryGetValue(name, out var v) && v is int i ? i : 0; }
        public void SetBool(string name, bool value) { _parameters[name] = value; }
    }

    public class Animation : Behaviour
    {
        /// <summary>
        /// Always returns true and plays nothing, while Unity returns false when the clip can't be
        /// played.
        /// </summary>
        public bool Play(string animation) { return true; }
        public void PlayQueued(string animation) { }
    }

    public class ParticleSystem : Component
    {
        public float duration = 1f;
        public void Play() { Play(true); }
        public void Play(bool withChildren) { }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { }
    }

    public enum ForceMode { Force, Impulse, VelocityChange }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public bool simulated = true;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool useGravity = true;
        public bool isKinematic;
        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        /// <summary>
        /// Velocity changes at once, even on a kinematic body, whereas Unity applies the force at
        /// the next physics step and ignores it for kinematic bodies.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity += mode == ForceMode.Impulse || mode == ForceMode.VelocityChange ? force / (mode == ForceMode.Impulse ? mass : 1f) : force / mass * Time.fixedDeltaTime;
        }
    }

    /// <summary>Moves the dynamic bodies under gravity each fixed step; there are no collisions.</summary>
    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);
        internal static void Step(float dt)
        {
            foreach (var go in EngineLoop.AllGameObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go._components.ToArray())
                {
                    if (c is Rigidbody2D b && b.simulated)
                    {
                        b.velocity += gravity * b.gravityScale * dt;
                        b.transform.position += (Vector3)(b.velocity * dt);
                    }
                    else if (c is Rigidbody r && !r.isKinematic)
                    {
                        // 3D bodies fall by Physics2D.gravity here; Unity uses Physics.gravity for
                        // them.
                        if (r.useGravity) r.velocity += (Vector3)gravity * dt;
                        r.transform.position += r.velocity * dt;
                    }
                }
            }
        }
    }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
    }
    public class BoxCollider : Collider { }
    public class SphereCollider : Collider { public float radius = 0.5f; }
    public class Collider2D : Behaviour { }
    public class BoxCollider2D : Collider2D { }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    /// <summary>Keeps what it would play; there is no sound device.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public void Play() { }
        public void Stop() { }
    }

    public class GUITexture : Behaviour { }
}
