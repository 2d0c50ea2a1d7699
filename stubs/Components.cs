// Stand-in for the Unity engine (old Unity 4 API), which is not rebuilt here: the built-in
// components, assets and settings the scripts of src/ touch. Nothing is drawn or heard; each keeps
// the values the scripts set, and the rigidbodies and colliders are moved and tested by Engine.cs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera on an object tagged "MainCamera".</summary>
        public static Camera main => Engine.Objects.Where(o => o.tag == "MainCamera")
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
        public float range = 10;
    }

    public class AudioClip : Object { }

    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        public bool loop;
        public bool isPlaying;

        public void Play() => isPlaying = true;
        public void PlayOneShot(AudioClip clip) => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Material : Object
    {
        public Material(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        public Material material;
        public bool castShadows = true;
        public bool receiveShadows = true;
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class ParticleSystem : Component
    {
        public float emissionRate;
        /// <summary>Seconds stepped by Simulate.</summary>
        public float time;

        /// <summary>Steps the particles t seconds on; by default from a restart, as in Unity.</summary>
        public void Simulate(float t, bool withChildren = true, bool restart = true) => time = (restart ? 0 : time) + t;
    }

    public enum WrapMode { Loop }

    public enum AnimationBlendMode { Blend }

    public class AnimationState
    {
        public float weight, speed = 1;
        public int layer;
        public bool enabled;
        public WrapMode wrapMode;
        public AnimationBlendMode blendMode;

        public void AddMixingTransform(Transform mix) { }
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        /// <summary>The clip last played or blended in.</summary>
        public string playing;

        public AnimationState this[string name] =>
            states.TryGetValue(name, out AnimationState state) ? state : states[name] = new AnimationState();

        public bool Play(string animation)
        {
            playing = animation;
            return true;
        }

        public void Blend(string animation, float targetWeight = 1, float fadeLength = 0.3f) => playing = animation;
    }

    public enum RigidbodyConstraints { None }

    public enum ForceMode { Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1;
        public RigidbodyConstraints constraints;

        public void AddForce(Vector3 force, ForceMode mode) => velocity += force / mass;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    /// <summary>Tested as an axis-aligned box around the scaled and turned box.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class Collision
    {
        public Collider collider;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; } = 1 / 60f;
        public static float timeScale = 1;
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";

        /// <summary>The level is loaded at the end of the frame.</summary>
        public static void LoadLevel(string name) => Engine.pendingLevel = name;
        public static void Quit() => Engine.quit = true;
        public static void OpenURL(string url) => Console.WriteLine("open URL " + url);
    }

    public enum KeyCode { W, A, S, D, Return, Escape, Backspace, UpArrow, DownArrow }

    /// <summary>
    /// Input as the host sets it. Keys, mouse buttons ("Mouse0" to "Mouse2") and gamepad buttons
    /// ("Fire1", "Fire2", "Start") are held by name; the stick axes are set apart.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>Characters typed this frame.</summary>
        public static string inputString = "";

        public static void Set(string name, bool isDown)
        {
            if (isDown ? held.Add(name) : held.Remove(name)) (isDown ? down : up).Add(name);
        }

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            inputString = "";
        }

        internal static void Reset()
        {
            held.Clear();
            axes.Clear();
            EndFrame();
        }

        public static bool GetKey(KeyCode key) => held.Contains(key.ToString());
        public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());
        public static bool GetMouseButtonDown(int button) => down.Contains("Mouse" + button);
        public static bool GetMouseButtonUp(int button) => up.Contains("Mouse" + button);
        public static bool GetButton(string buttonName) => held.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);

        /// <summary>The stick value the host set, or 1 while the button of that name is held.</summary>
        public static float GetAxis(string axisName) =>
            axes.TryGetValue(axisName, out float value) ? value : held.Contains(axisName) ? 1 : 0;
    }
}
