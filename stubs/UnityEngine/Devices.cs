// Stand-in for the Unity engine's devices and output: Camera, Renderer, Mesh, Material, Gizmos,
// Sprite, AudioSource, Animator, Input, Screen, Application, Resources and Debug. Nothing is drawn
// or played; each keeps the state that the scripts set and read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A perspective camera looking along its transform's forward axis.</summary>
    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
        public float fieldOfView = 60;

        public static Camera main => Engine.objects.Where(g => g.tag == "MainCamera" && g.Live)
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        float TanHalf => (float)Math.Tan(fieldOfView * Math.PI / 360);
        float Aspect => (float)Screen.width / Screen.height;

        public Ray ScreenPointToRay(Vector3 p)
        {
            float x = (2 * p.x / Screen.width - 1) * TanHalf * Aspect, y = (2 * p.y / Screen.height - 1) * TanHalf;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            return new Vector3((l.x / (l.z * TanHalf * Aspect) + 1) * Screen.width / 2, (l.y / (l.z * TanHalf) + 1) * Screen.height / 2, l.z);
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material() { }
        public Material(Material source) { color = source.color; }
    }

    /// <summary>Each renderer gets its own material the first time it is read, as the engine's does.</summary>
    public class Renderer : Component
    {
        Material shared;
        [NonSerialized] bool own;
        public Material material
        {
            get
            {
                if (!own) { shared = shared == null ? new Material() : new Material(shared); own = true; }
                return shared;
            }
            set { shared = value; own = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector4[] tangents = new Vector4[0];
        public Vector2[] uv = new Vector2[0];

        /// <summary>Each vertex gets the normalized sum of its triangles' face normals.</summary>
        public void RecalculateNormals()
        {
            var sums = new Vector3[vertices.Length];
            for (int t = 0; t + 2 < triangles.Length; t += 3)
            {
                Vector3 a = vertices[triangles[t]], b = vertices[triangles[t + 1]], c = vertices[triangles[t + 2]];
                Vector3 u = b - a, v = c - a;
                var n = new Vector3(u.y * v.z - u.z * v.y, u.z * v.x - u.x * v.z, u.x * v.y - u.y * v.x);
                for (int k = 0; k < 3; k++) sums[triangles[t + k]] += n;
            }
            normals = sums.Select(s => s.normalized).ToArray();
        }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    /// <summary>Blank art.</summary>
    public class Sprite : Object { }

    public class TextAsset : Object
    {
        public string text;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        [NonSerialized] bool playing;
        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;
    }

    public class ScriptableObject : Object { }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) => state == name;
    }

    /// <summary>A trigger enters the state of its name on the animator's next update.</summary>
    public class Animator : Behaviour
    {
        public string state = "idle";
        [NonSerialized] readonly List<string> triggers = new List<string>();
        [NonSerialized] readonly Dictionary<string, List<StateMachineBehaviour>> behaviours = new Dictionary<string, List<StateMachineBehaviour>>();

        public void SetTrigger(string name) => triggers.Add(name);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { state = state };

        /// <summary>For the host: attaches a behaviour to a state, as the scene's animator controller does.</summary>
        public void AddBehaviour(string stateName, StateMachineBehaviour behaviour)
        {
            if (!behaviours.ContainsKey(stateName)) behaviours[stateName] = new List<StateMachineBehaviour>();
            behaviours[stateName].Add(behaviour);
        }

        internal void Tick()
        {
            var pending = triggers.ToList();
            triggers.Clear();
            foreach (var next in pending)
            {
                var info = GetCurrentAnimatorStateInfo(0);
                foreach (var b in Of(state)) Engine.Guard(() => b.OnStateExit(this, info, 0));
                state = next;
                info = GetCurrentAnimatorStateInfo(0);
                foreach (var b in Of(state)) Engine.Guard(() => b.OnStateEnter(this, info, 0));
            }
        }

        List<StateMachineBehaviour> Of(string s) => behaviours.TryGetValue(s, out var list) ? list : new List<StateMachineBehaviour>();
    }

    /// <summary>The host sets the touch and tilt that the scripts read.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static Vector3 acceleration;
        public static bool mouseDown;
        public static bool GetMouseButton(int button) => button == 0 && mouseDown;
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Application
    {
        /// <summary>Set by the host or a test before the scripts first use it.</summary>
        public static string persistentDataPath = "data";
    }

    public static class Resources
    {
        /// <summary>The folder that holds the built-in resources, one .txt file each.</summary>
        public static string folder = "Resources";

        public static Object Load(string name)
        {
            string path = Path.Combine(folder, name + ".txt");
            return File.Exists(path) ? new TextAsset { name = name, text = File.ReadAllText(path) } : null;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogException(Exception e) => Console.WriteLine(e.GetType().Name + ": " + e.Message);
    }
}
