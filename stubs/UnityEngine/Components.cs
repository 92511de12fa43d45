// Stand-in of the Unity engine API (UnityEngine): audio, animator, light, camera, renderers, materials, particles, text, IMGUI and screen. Not Unity's code; written from how the game's scripts call it.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public sealed class AudioClip : Object
    {
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        AudioClip() { }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }
    }

    // No sound is made: the source keeps its settings and knows, from Time.time, whether its clip is still running.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;
        float vol = 1f, pit = 1f, startTime;
        bool playing;

        public float volume { get { return vol; } set { vol = Mathf.Clamp01(value); } }
        public float pitch { get { return pit; } set { pit = Mathf.Clamp(value, -3f, 3f); } }

        bool Live { get { return enabled && gameObject != null && gameObject.activeInHierarchy; } }

        float Duration(AudioClip c)
        {
            return pit == 0f ? float.PositiveInfinity : c.length / Mathf.Abs(pit);
        }

        public bool isPlaying
        {
            get
            {
                if (!Live) Stop();
                if (playing && !loop && (clip == null || Time.time >= startTime + Duration(clip))) playing = false;
                return playing;
            }
        }

        public float time
        {
            get
            {
                if (!isPlaying || !playing || clip == null || clip.length <= 0f) return 0f;
                return ((Time.time - startTime) * Mathf.Abs(pit)) % clip.length;
            }
        }

        public void Play()
        {
            if (!Live || clip == null) return;
            playing = true;
            startTime = Time.time;
        }

        public void Stop()
        {
            playing = false;
        }

    }

    // Parameters live in one table per animator; a copy made by Instantiate starts with an empty table, as in Unity.
    public class Animator : Behaviour
    {
        sealed class Table : Dictionary<string, object> { public Animator owner; }
        Table table;
        public float speed = 1f;
        public string playedState { get; private set; }
        public float playedTime { get; private set; }

        Table Params
        {
            get
            {
                if (table == null || table.owner != this) table = new Table { owner = this };
                return table;
            }
        }

        object Get(string name)
        {
            object v;
            Params.TryGetValue(name, out v);
            return v;
        }

        public void SetBool(string name, bool value) { Params[name] = value; }
        public void SetFloat(string name, float value) { Params[name] = value; }
        public void SetInteger(string name, int value) { Params[name] = value; }
        public void SetTrigger(string name) { Params[name] = true; }
        public void ResetTrigger(string name) { Params[name] = false; }

        /// <summary>
        /// Play only records the state name and time; nothing animates. In Unity, the named state
        /// starts playing.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            playedState = stateName;
            playedTime = normalizedTime;
        }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float range = 10f;
        float inten = 1f;

        // Unity 4 keeps the intensity between 0 and 8.
        public float intensity { get { return inten; } set { inten = Mathf.Clamp(value, 0f, 8f); } }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f, fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f;
        public bool orthographic;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        float fixedAspect = -1f;

        public Rect pixelRect
        {
            get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
        }

        public float aspect
        {
            get
            {
                Rect p = pixelRect;
                return fixedAspect > 0f ? fixedAspect : p.height > 0f ? p.width / p.height : 1f;
            }
            set { fixedAspect = value; }
        }


        // Camera space: x right, y up, z along the view; the viewport's center is the camera's axis.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformPoint(position);
            Rect p = pixelRect;
            float scale = orthographic ? p.height / (2f * orthographicSize)
                : p.height / (2f * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * local.z);
            return new Vector3(p.x + p.width * 0.5f + local.x * scale, p.y + p.height * 0.5f + local.y * scale, local.z);
        }

        /// <summary>
        /// Unity returns the first enabled camera tagged "MainCamera", or null if there is none.
        /// This stub instead falls back to the first enabled camera of any tag.
        /// </summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in Engine.Live<Camera>())
                {
                    if (!c.enabled) continue;
                    if (c.tag == "MainCamera") return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }
    }

    public class Shader : Object
    {
        Shader() { }
        /// <summary>
        /// This stub never returns null and builds a new Shader for any name. Unity returns null
        /// for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        internal Renderer owner;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            mainTexture = source.mainTexture;
            mainTextureOffset = source.mainTextureOffset;
            name = source.name;
        }
    }

    // renderer.material hands out the renderer's own copy of the shared material, made on first use (as in Unity);
    // a renderer copied by Instantiate makes its own copy in turn.
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;

        public Material material
        {
            get
            {
                if (sharedMaterial == null || sharedMaterial.owner != this)
                {
                    sharedMaterial = sharedMaterial == null ? new Material(Shader.Find("Diffuse")) { name = "Default-Diffuse" }
                        : new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
                    sharedMaterial.owner = this;
                }
                return sharedMaterial;
            }
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];
        public float startWidth { get; private set; } = 1f;
        public float endWidth { get; private set; } = 1f;
        public Color startColor { get; private set; } = Color.white;
        public Color endColor { get; private set; } = Color.white;

        public void SetVertexCount(int count) { System.Array.Resize(ref points, Mathf.Max(count, 0)); }
        public Vector3 GetPosition(int index) { return points[index]; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= points.Length)
            {
                Debug.LogError("LineRenderer.SetPosition index out of bounds!");
                return;
            }
            points[index] = position;
        }
    }

    public class ParticleSystem : Component
    {
        public float emissionRate = 10f, duration = 5f, startLifetime = 5f;
        public bool loop = true;
        public Color startColor = Color.white;
        bool playing;
        float startTime;

        // A finished, non-looping system counts as playing while its last particles live.
        public bool isPlaying
        {
            get
            {
                if (playing && !loop && Time.time >= startTime + duration + startLifetime) playing = false;
                return playing;
            }
        }

        public void Play(bool withChildren = true)
        {
            if (!isPlaying)
            {
                playing = true;
                startTime = Time.time;
            }
            if (withChildren)
                foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.Play(false);
        }

        public void Stop(bool withChildren = true)
        {
            playing = false;
            if (withChildren)
                foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.Stop(false);
        }
    }

    // The legacy emitter: each Emit() adds particles that live minEnergy..maxEnergy seconds.
    public class ParticleEmitter : Component
    {
        /// <summary>
        /// This stub ignores the emit field; particles exist only through Emit() calls. In Unity's
        /// legacy emitter, emit = true makes it emit on its own every frame.
        /// </summary>
        public bool emit = true;
        public float minEmission = 50f, maxEmission = 50f, minEnergy = 3f, maxEnergy = 3f;
        readonly List<float> deaths = new List<float>();

        public int particleCount
        {
            get
            {
                deaths.RemoveAll(t => t <= Time.time);
                return deaths.Count;
            }
        }

        public void Emit() { Emit(Mathf.RoundToInt(Random.Range(minEmission, maxEmission))); }

        public void Emit(int count)
        {
            for (int i = 0; i < count; i++) deaths.Add(Time.time + Random.Range(minEnergy, maxEnergy));
        }

    }

    public class Projector : Behaviour
    {
        public float nearClipPlane = 0.1f, farClipPlane = 100f;
        public Material material;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize;
    }

    public class GUIText : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
        public Font font;
    }

    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        Sprite() { }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture != null ? texture.name : "" };
        }
    }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
        public Texture2D background;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
        public FontStyle fontStyle;
        public TextAnchor alignment;
        public Font font;
        public bool wordWrap;

        public GUIStyle() { }

        public GUIStyle(GUIStyle other)
        {
            normal.textColor = other.normal.textColor;
            normal.background = other.normal.background;
            fontSize = other.fontSize;
            fontStyle = other.fontStyle;
            alignment = other.alignment;
            font = other.font;
            wordWrap = other.wordWrap;
        }
    }

    // Immediate-mode GUI: nothing is drawn; each frame's labels and boxes are kept as text for the player.
    public static class GUI
    {
        public static List<string> Labels = new List<string>();

        internal static void BeginFrame() { Labels.Clear(); }

        public static void Label(Rect position, string text) { Labels.Add(text); }
        public static void Label(Rect position, string text, GUIStyle style) { Labels.Add(text); }
        public static void Box(Rect position, string text) { Labels.Add(text); }
        public static void Box(Rect position, string text, GUIStyle style) { Labels.Add(text); }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is a fixed 1280 x 720 unless assigned here. Unity reports the real window size
        /// and offers no setter.
        /// </summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static bool showCursor { get; set; } = true;
    }
}
