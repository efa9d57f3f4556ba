// Stand-in for the Unity engine (not Unity): rendering, audio, animation and particles as plain
// holders of the values set. Nothing is drawn or heard. Camera projects for real.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{

    /// <summary>
    /// Shader.Find gives a new shader for any name at all, where Unity gives null for a shader it
    /// cannot find.
    /// </summary>
    public class Shader : Object
    {
        public static readonly Dictionary<string, Vector4> Globals = new Dictionary<string, Vector4>();
        public static Shader Find(string name) => new Shader { name = name };
        public static void SetGlobalVector(string name, Vector4 value) => Globals[name] = value;
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; name = source.name; foreach (var p in source.props) props[p.Key] = p.Value; }
        public Material() { }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public void SetColor(string n, Color c) => props[n] = c;
        public Color GetColor(string n) => props.TryGetValue(n, out var v) && v is Color c ? c : Color.white;
        public void SetFloat(string n, float f) => props[n] = f;
        public float GetFloat(string n) => props.TryGetValue(n, out var v) && v is float f ? f : 0f;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] mats = new Material[0];
        public Material sharedMaterial { get => mats.Length > 0 ? mats[0] : null; set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; } }
        /// <summary>
        /// Unity's getter gives the renderer its own copy of the material, but this one gives the
        /// shared material, so a change reaches every renderer sharing it.
        /// </summary>
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
        public Material[] materials { get => mats; set => mats = value ?? new Material[0]; }
    }
    public class MeshRenderer : Renderer { }
    public class Light : Behaviour
    {
        public float intensity = 1f, range = 10f, spotAngle = 30f;
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float aspect => (float)Screen.width / Screen.height;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        /// <summary>The enabled camera tagged MainCamera on an active object.</summary>
        public static Camera main => EngineLoop_Cameras().FirstOrDefault(c => c.CompareTag("MainCamera"));
        static IEnumerable<Camera> EngineLoop_Cameras() => Object.FindObjectsOfType<Camera>().Where(c => c.enabled);
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float z = local.z;
            float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float div = Math.Abs(z) < 1e-6f ? 1e-6f : Math.Abs(z);
            float y = local.y / (div * tan), x = local.x / (div * tan * aspect);
            return new Vector3(x * 0.5f + 0.5f, y * 0.5f + 0.5f, z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            Vector3 local = new Vector3((v.x - 0.5f) * 2f * v.z * tan * aspect, (v.y - 0.5f) * 2f * v.z * tan, v.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z));
    }

    public class AudioClip : Object { public float length = 1f; }
    /// <summary>Keeps the clips it was asked to play; nothing is heard.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool isPlaying { get; private set; }
        public readonly List<AudioClip> Played = new List<AudioClip>();
        /// <summary>
        /// isPlaying stays true until Stop or Pause, unlike Unity, where it turns false once the
        /// clip has ended.
        /// </summary>
        public void Play() { isPlaying = true; Played.Add(clip); }
        public void PlayOneShot(AudioClip c) => Played.Add(c);
        public void PlayOneShot(AudioClip c, float volumeScale) => Played.Add(c);
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        public float normalizedTime { get; internal set; }
        public bool IsName(string name) => stateName == name || (stateName != null && stateName.EndsWith("." + name));
    }

    /// <summary>Keeps the state played and the parameters set; no clips run. As in Unity, a state played
    /// becomes the current one at the animator's update, after the scripts' Update (EngineLoop).</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        string state = "", pending;
        float stateStart, pendingTime;
        public float speed = 1f;
        public readonly List<string> StatesPlayed = new List<string>();
        /// <summary>The state last played (host-side view, whether or not the animator has updated yet).</summary>
        public string CurrentState => pending ?? state;
        public void Play(string stateName) => Play(stateName, -1, 0f);
        public void Play(string stateName, int layer) => Play(stateName, layer, 0f);
        public void Play(string stateName, int layer, float normalizedTime) { pending = stateName; pendingTime = normalizedTime; StatesPlayed.Add(stateName); }
        internal void ApplyPending() { if (pending == null) return; state = pending; stateStart = Time.time - pendingTime; pending = null; }
        /// <summary>
        /// The state changes at once, where Unity blends into it over the duration.
        /// </summary>
        public void CrossFade(string stateName, float duration) => Play(stateName);
        public void CrossFade(string stateName, float duration, int layer) => Play(stateName);
        public void CrossFade(string stateName, float duration, int layer, float normalizedTime) => Play(stateName, layer, normalizedTime);
        /// <summary>
        /// normalizedTime here is the seconds since the state began times speed, not the fraction
        /// of the clip played as in Unity, and the layer is ignored.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { stateName = state, normalizedTime = (Time.time - stateStart) * speed };
        public void SetBool(string n, bool v) => parameters[n] = v;
        public bool GetBool(string n) => parameters.TryGetValue(n, out var v) && v is bool b && b;
        public void SetFloat(string n, float v) => parameters[n] = v;
        public float GetFloat(string n) => parameters.TryGetValue(n, out var v) && v is float f ? f : 0f;
    }

    public struct ParticleCollisionEvent
    {
        public Vector3 intersection, normal, velocity;
        public Component colliderComponent;
    }

    /// <summary>Keeps its playing state and module values; no particles are simulated.</summary>
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; } = true;
        public void Play() { isPlaying = true; }
        public void Play(bool withChildren) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Stop(bool withChildren) { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void Clear() { }
        readonly CollisionModule collisionModule = new CollisionModule();
        /// <summary>Off by default, as in Unity: when on, the system's collider overlaps give OnParticleCollision.</summary>
        public CollisionModule collision => collisionModule;
        public class CollisionModule { public bool enabled; }
    }

    public static class ParticlePhysicsExtensions
    {
        /// <summary>The contacts of the current OnParticleCollision, set by the physics step.</summary>
        internal static readonly Dictionary<(ParticleSystem, GameObject), ParticleCollisionEvent> Current = new Dictionary<(ParticleSystem, GameObject), ParticleCollisionEvent>();
        public static int GetCollisionEvents(this ParticleSystem ps, GameObject go, List<ParticleCollisionEvent> events)
        {
            events.Clear();
            if (Current.TryGetValue((ps, go), out var e)) events.Add(e);
            return events.Count;
        }
    }
}

// These namespaces only need to exist for the scripts' using lines; one empty type each makes them exist.
namespace UnityEngine.Rendering { public enum ShadowCastingMode { Off, On } }
namespace UnityEngine.Audio { public class AudioMixer : Object { } }
namespace UnityEngine.AI { public class NavMeshAgent : Behaviour { } }
namespace UnityStandardAssets.ImageEffects { public class ImageEffectBase : UnityEngine.MonoBehaviour { } }

namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessVolume : MonoBehaviour { public float weight = 1f; public bool isGlobal; }
    public class PostProcessLayer : MonoBehaviour { }
}
