// Stand-in for the Unity engine's built-in components and assets (Animation, AudioSource, Camera, Light,
// Renderer, ParticleEmitter, colliders, Rigidbody, Physics, GUIText, GUITexture, textures, clips): only the
// members the game's scripts and host/ call. There is no renderer or speaker: what would be seen or heard is
// printed through PlayerLoop.Say, and art is a named blank placeholder.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { public Texture(string name) { this.name = name; } }
    public class Material : Object { public Material(string name) { this.name = name; } }
    public class GUIStyle { }
    public class LightmapData { }

    public class AudioClip : Object
    {
        public readonly float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AnimationEvent
    {
        public string functionName;
        public int intParameter;
        public float time;
    }

    public class AnimationClip : Object
    {
        public readonly float length;
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
        public AnimationClip(string name, float length) { this.name = name; this.length = length; }
        public void AddEvent(AnimationEvent e) => events.Add(e);
    }

    public class Animation : Behaviour
    {
        /// <summary>The default clip.</summary>
        public AnimationClip clip;
        readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        readonly Queue<string> queued = new Queue<string>();
        AnimationClip playing;
        float time;

        public void AddClip(AnimationClip c, string newName) => clips[newName] = c;
        public bool isPlaying => playing != null;

        public bool Play(string animation)
        {
            if (!clips.TryGetValue(animation, out var c)) { PlayerLoop.Error($"Animation {name} has no clip {animation}"); return false; }
            if (playing == c) return true;
            PlayerLoop.Say($"[anim] {name} plays {animation}");
            playing = c;
            time = -1;
            return true;
        }

        /// <summary>
        /// This stub switches clips at once, unlike Unity, whose CrossFade blends between the two
        /// clips.
        /// </summary>
        public void CrossFade(string animation) => Play(animation);

        public void PlayQueued(string animation)
        {
            if (isPlaying) queued.Enqueue(animation); else Play(animation);
        }

        internal void Advance(float dt)
        {
            if (playing is null) return;
            var c = playing;
            float from = time, to = time < 0 ? 0 : System.Math.Min(time + dt, c.length);
            time = to;
            foreach (var e in c.events.Where(e => e.time > from && e.time <= to))
                gameObject.SendMessage(e.functionName, e.intParameter, SendMessageOptions.DontRequireReceiver);
            if (playing != c || to < c.length) return;
            playing = null;
            if (queued.Count > 0) Play(queued.Dequeue());
        }

        public override string State() => playing is null ? "Animation still" : $"Animation playing {playing.name}";
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float minDistance = 1;
        float started = float.NegativeInfinity;

        public bool isPlaying => clip != null && (Time.time - started < clip.length || loop && started > float.NegativeInfinity);

        public void Play()
        {
            PlayerLoop.Say($"[sound] {name} plays {clip?.name}");
            started = Time.time;
        }

        public void Stop()
        {
            if (isPlaying) PlayerLoop.Say($"[sound] {name} stops {clip.name}");
            started = float.NegativeInfinity;
        }

        public override string State() => $"AudioSource {clip?.name} {(isPlaying ? "playing" : "silent")}";
    }

    public class Light : Behaviour
    {
        float value;
        public float intensity
        {
            get => value;
            set { if (value != this.value) PlayerLoop.Say($"[light] {name} intensity {value}"); this.value = value; }
        }
        public override string State() => $"Light intensity {value}";
    }

    public class ParticleEmitter : Component
    {
        bool on;
        public bool emit
        {
            get => on;
            set { if (value != on) PlayerLoop.Say($"[particles] {name} {(value ? "emitting" : "stopped")}"); on = value; }
        }
        public override string State() => $"ParticleEmitter {(on ? "emitting" : "stopped")}";
    }

    public class Renderer : Component
    {
        bool shown = true;
        Material shownMaterial;
        public bool enabled
        {
            get => shown;
            set { if (value != shown) PlayerLoop.Say($"[renderer] {name} {(value ? "shown" : "hidden")}"); shown = value; }
        }
        public Material material
        {
            get => shownMaterial;
            set { if (value != shownMaterial) PlayerLoop.Say($"[renderer] {name} takes material {value?.name}"); shownMaterial = value; }
        }
        public override string State() => $"Renderer {(shown ? "shown" : "hidden")} {shownMaterial?.name}";
    }

    /// <summary>Every collider here is a sphere of its radius around its object.</summary>
    public class Collider : Component
    {
        public bool isTrigger;
        public float radius = 0.5f;
        public override string State() => $"Collider r {radius}{(isTrigger ? " trigger" : "")}";
    }

    public class CharacterController : Collider
    {
        /// <summary>There is no level geometry here to stop the move.</summary>
        public void Move(Vector3 motion) => transform.position += motion;
    }

    /// <summary>Keeps its settings; bodies are not simulated.</summary>
    public class Rigidbody : Component
    {
        public bool isKinematic;
        /// <summary>
        /// The force is ignored in this stub, unlike Unity, which applies it to a simulated body.
        /// </summary>
        public void AddForce(Vector3 force) { }
        public override string State() => $"Rigidbody{(isKinematic ? " kinematic" : "")}";
    }

    public struct RaycastHit
    {
        public Transform transform => collider?.transform;
        public Collider collider;
        public float distance;
        public Vector3 point;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, Mathf.Infinity);

        /// <summary>The nearest collider of an active object along the ray; a ray that starts inside a collider does not hit it.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = default;
            foreach (var c in PlayerLoop.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()))
            {
                Vector3 fromCentre = ray.origin - c.transform.position;
                float b = Vector3.Dot(fromCentre, ray.direction), outside = Vector3.Dot(fromCentre, fromCentre) - c.radius * c.radius;
                if (outside <= 0 || b * b - outside < 0) continue;
                float t = -b - Mathf.Sqrt(b * b - outside);
                if (t < 0 || t > distance || hitInfo.collider != null && t >= hitInfo.distance) continue;
                hitInfo = new RaycastHit { collider = c, distance = t, point = ray.origin + ray.direction * t };
            }
            return hitInfo.collider != null;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main => PlayerLoop.Objects.Where(o => o.activeInHierarchy && o.tag == "MainCamera")
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        float TanHalf => (float)System.Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        float Aspect => (float)Screen.width / Screen.height;

        public Ray ViewportPointToRay(Vector3 p) => new Ray(transform.position,
            transform.rotation * new Vector3((p.x * 2 - 1) * TanHalf * Aspect, (p.y * 2 - 1) * TanHalf, 1));

        public Ray ScreenPointToRay(Vector3 p) => ViewportPointToRay(new Vector3(p.x / Screen.width, p.y / Screen.height, 0));

        /// <summary>Pixels from the bottom left; z is the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3((1 + l.x / l.z / TanHalf / Aspect) * Screen.width / 2, (1 + l.y / l.z / TanHalf) * Screen.height / 2, l.z);
        }

        public override string State() => $"Camera {(enabled ? "on" : "off")}";
    }

    public class GUIText : Behaviour
    {
        string shown = "";
        public string text
        {
            get => shown;
            set { if (value != shown) PlayerLoop.Say($"[text] {name}: {(value.Trim().Length > 0 ? value.Replace("\n", " / ") : "(cleared)")}"); shown = value; }
        }
        public override string State() => $"GUIText \"{shown}\"";
    }

    public class GUITexture : Behaviour
    {
        public Rect pixelInset;

        /// <summary>Its rect on the screen, in pixels from the bottom left.</summary>
        public Rect screenRect => new Rect(transform.position.x * Screen.width + pixelInset.x,
            transform.position.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);

        public bool HitTest(Vector3 screenPosition) => gameObject.activeInHierarchy && screenRect.Contains(screenPosition);

        public override string State() => $"GUITexture at {screenRect.x},{screenRect.y} size {screenRect.width}x{screenRect.height}";
    }
}
