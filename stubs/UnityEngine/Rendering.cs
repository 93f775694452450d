// Stand-in for Unity's rendering, sound and effects (UnityEngine): nothing is drawn or heard; each part
// keeps the state the scripts set, for the host's screen. Mesh refuses triangles that point past its
// vertices, as Unity does.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;

        // The first active camera tagged MainCamera.
        public static Camera main
        {
            get
            {
                return Engine.Objects.Where(g => g.activeInHierarchy && g.CompareTag("MainCamera"))
                    .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
            }
        }

        /// <summary>
        /// Draws nothing here, and ReadPixels below leaves its texture untouched, whereas Unity
        /// renders the camera's view and copies the screen's pixels.
        /// </summary>
        public void Render() { }
    }

    public class Texture : Object { }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public RenderTexture(int width, int height, int depth) { }
    }

    public enum TextureFormat { RGB24 }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        int[] tris = new int[0];
        public Color[] colors;
        public Vector2[] uv;

        public Vector3[] vertices { get { return verts; } set { verts = value; } }

        public int[] triangles
        {
            get { return tris; }
            set
            {
                if (value.Any(i => i < 0 || i >= verts.Length))
                    Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices.");
                else tris = value;
            }
        }

        public void Clear() { verts = new Vector3[0]; tris = new int[0]; colors = null; uv = null; }
    }

    public class MeshFilter : Component
    {
        [System.NonSerialized] Mesh instance;
        public Mesh mesh { get { return instance ?? (instance = new Mesh()); } set { instance = value; } }
    }

    public class ParticleSystem : Component
    {
        public bool emitting = true;
        public Color startColor = Color.white;

        public EmissionModule emission { get { return new EmissionModule { system = this }; } }

        // A handle: setting enabled on a copy still reaches the system.
        public struct EmissionModule
        {
            internal ParticleSystem system;
            public bool enabled { get { return system.emitting; } set { system.emitting = value; } }
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        /// <summary>
        /// isPlaying stays true from Play until Stop, since no clip plays out here; in Unity it
        /// turns false when the clip ends. PlayOneShot below makes no sound.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { }
    }

    public class AudioListener : Behaviour { }

    public class Animator : Behaviour
    {
        public int state;
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void Play(int stateNameHash) { state = stateNameHash; }
        public void SetBool(string name, bool value) { bools[name] = value; }
    }
}
