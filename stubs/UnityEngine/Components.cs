// Stand-in for the Unity engine: cameras, colliders and plain components with no device behind them.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum DepthTextureMode { None = 0, Depth = 1 }

    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5;
        public float fieldOfView = 60;
        public float nearClipPlane = 0.3f;
        public DepthTextureMode depthTextureMode;

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject obj in Host.objects)
                {
                    Camera camera = obj.GetComponent<Camera>();
                    if (camera != null && camera.enabled && obj.activeInHierarchy && obj.tag == "MainCamera")
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>Half the view's height and width at the given depth.</summary>
        Vector2 HalfView(float depth)
        {
            float height = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2) * depth;
            return new Vector2(height * aspect, height);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 half = HalfView(local.z);
            return new Vector3((local.x / half.x + 1) / 2 * Screen.width, (local.y / half.y + 1) / 2 * Screen.height, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector2 half = HalfView(position.z);
            Vector3 local = new Vector3((position.x / Screen.width * 2 - 1) * half.x, (position.y / Screen.height * 2 - 1) * half.y, position.z);
            return transform.position + transform.rotation * local;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    /// <summary>Overlaps as an axis-aligned box: position plus center, size times scale; rotation is ignored.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class Rigidbody : Component
    {
        public bool freezeRotation;
    }

    public class Material
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color value) { colors[name] = value; }

        public Color GetColor(string name)
        {
            colors.TryGetValue(name, out Color value);
            return value;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material { get; } = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class Mesh
    {
        public Vector3[] vertices;
        public Vector2[] uv;
        public int[] triangles;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    /// <summary>Plays nothing; remembers which clip was asked for.</summary>
    public class Animation : Behaviour
    {
        string playing;

        public bool isPlaying { get { return playing != null; } }

        public bool Play() { return Play(""); }

        public bool Play(string animation)
        {
            playing = animation;
            return true;
        }

        public bool IsPlaying(string name) { return playing == name; }
    }

    /// <summary>Keeps its parameters; a trigger reads back as a true bool.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetTrigger(string name) { parameters[name] = true; }

        public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) ? (int)v : 0; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) ? (float)v : 0; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>Makes no sound; isPlaying follows Play and Stop.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;

        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}
