// Stand-in for Unity's rendering, animation, audio and particle components: blank art with real state
// (what is shown, which animation runs, which sound plays), no drawing. Sounds go to the event output.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;

        public Material(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class GUIText : Behaviour
    {
        public string text = "";
        public Material material = new Material("GUIText");
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 384;

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    if (go.camera != null) { return go.camera; }
                }
                return null;
            }
        }

        public static Camera mainCamera { get { return main; } }

        private float UnitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float u = UnitsPerPixel;
            return transform.position + transform.right * ((p.x - Screen.width / 2f) * u)
                + transform.up * ((p.y - Screen.height / 2f) * u) + transform.forward * p.z;
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), transform.forward);
        }

        /// <summary>For the host: where a world point shows on the screen (z: its depth).</summary>
        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 d = world - transform.position;
            float u = UnitsPerPixel;
            return new Vector3(Vector3.Dot(d, transform.right) / u + Screen.width / 2f,
                Vector3.Dot(d, transform.up) / u + Screen.height / 2f, Vector3.Dot(d, transform.forward));
        }
    }

    /// <summary>For the host: Loop makes a state's time wrap at its end instead of stopping.</summary>
    public enum WrapMode { Default = 0, Loop = 2 }

    public class AnimationState
    {
        public string name;
        public float length;
        public float time;
        public float speed = 1;
        public bool enabled = true;
        public WrapMode wrapMode;
        /// <summary>Sent to the object when the state ends, as an animation event would be.</summary>
        public string endMessage;
        internal bool running;

        internal AnimationState Copy() { return (AnimationState)MemberwiseClone(); }
    }

    public class Animation : Behaviour, IEnumerable
    {
        private List<AnimationState> states = new List<AnimationState>();

        /// <summary>For the host: a named state of this length.</summary>
        public AnimationState AddState(string name, float length, string endMessage = null)
        {
            var state = new AnimationState { name = name, length = length, endMessage = endMessage };
            states.Add(state);
            return state;
        }

        public AnimationState this[string name]
        {
            get { return states.Find(s => s.name == name); }
        }

        public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }

        public bool isPlaying { get { return states.Exists(s => s.running); } }

        /// <summary>Runs the enabled states from the start.</summary>
        public bool Play()
        {
            foreach (AnimationState s in states)
            {
                if (!s.enabled) { continue; }
                s.time = 0;
                s.running = true;
            }
            return states.Count > 0;
        }

        public void Stop()
        {
            foreach (AnimationState s in states)
            {
                s.running = false;
                s.time = 0;
            }
        }

        internal void Advance(float dt)
        {
            foreach (AnimationState s in states.ToArray())
            {
                if (!s.running) { continue; }
                s.time += dt * s.speed;
                if (s.time < s.length) { continue; }
                if (s.wrapMode == WrapMode.Loop) { s.time %= s.length; continue; }
                s.running = false;
                if (s.endMessage != null) { gameObject.SendMessage(s.endMessage, null, SendMessageOptions.DontRequireReceiver); }
            }
        }

        internal override void CopyStateTo(Component copy)
        {
            ((Animation)copy).states = states.ConvertAll(s => s.Copy());
        }
    }

    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    public class AnimationCurve
    {
        private readonly List<Keyframe> list = new List<Keyframe>();

        public Keyframe[] keys { get { return list.ToArray(); } }

        /// <summary>
        /// Adding a key at a time that already has one stores a duplicate and returns the first
        /// match's index. Unity refuses the key and returns -1.
        /// </summary>
        public int AddKey(float time, float value)
        {
            list.Add(new Keyframe(time, value));
            list.Sort((a, b) => a.time.CompareTo(b.time));
            return list.FindIndex(k => k.time == time);
        }

        /// <summary>Linear between keys, held at the ends.</summary>
        public float Evaluate(float time)
        {
            if (list.Count == 0) { return 0; }
            if (time <= list[0].time) { return list[0].value; }
            for (int i = 1; i < list.Count; i++)
            {
                if (time <= list[i].time)
                {
                    Keyframe a = list[i - 1], b = list[i];
                    return Mathf.Lerp(a.value, b.value, (time - a.time) / (b.time - a.time));
                }
            }
            return list[list.Count - 1].value;
        }
    }

    public class AudioClip : Object
    {
        public float length;

        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public static class AudioListener
    {
        /// <summary>While set, no sound is heard.</summary>
        public static bool pause;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float time;
        public bool isPlaying { get; private set; }

        internal static void Heard(AudioClip clip, string how)
        {
            if (clip != null && !AudioListener.pause) { Engine.Report("Sound " + clip.name + how); }
        }

        /// <summary>Starts the clip (again from the start if it is playing); after Pause it carries on where it was.</summary>
        public void Play()
        {
            if (clip == null) { return; }
            if (isPlaying) { time = 0; }
            if (time == 0) { Heard(clip, ""); }
            isPlaying = true;
        }

        public void Pause() { isPlaying = false; }

        public void Stop()
        {
            isPlaying = false;
            time = 0;
        }

        internal void Advance(float dt)
        {
            if (!isPlaying || clip == null) { return; }
            time += dt;
            if (time >= clip.length) { Stop(); }
        }

        /// <summary>
        /// The position is ignored and the clip is only reported. Unity creates a temporary source
        /// at that position and plays the clip in 3D.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Heard(clip, ""); }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            Heard(clip, string.Format(" (volume {0:0.##})", volume));
        }
    }

    public struct Particle
    {
        public Vector3 position;
        public Vector3 velocity;
        public float energy;
        public float size;
    }

    public class ParticleAnimator : Component
    {
        public float sizeGrow;
    }

    /// <summary>Legacy particles: while emit is on, emits at its position; each lives its energy in seconds.</summary>
    public class ParticleEmitter : Component
    {
        public bool emit = true;
        public float minSize = 1, maxSize = 1;
        public float minEnergy = 1, maxEnergy = 1;
        public float minEmission = 10, maxEmission = 10;
        public Vector3 worldVelocity;
        private List<Particle> live = new List<Particle>();
        private float owed;

        public Particle[] particles
        {
            get { return live.ToArray(); }
            set { live = new List<Particle>(value); }
        }

        internal void Advance(float dt)
        {
            ParticleAnimator animator = GetComponent<ParticleAnimator>();
            for (int i = live.Count - 1; i >= 0; i--)
            {
                Particle p = live[i];
                p.energy -= dt;
                p.position += p.velocity * dt;
                if (animator != null) { p.size += p.size * animator.sizeGrow * dt; }
                if (p.energy <= 0) { live.RemoveAt(i); } else { live[i] = p; }
            }
            if (!emit || dt <= 0) { return; }
            owed += Random.Range(minEmission, maxEmission) * dt;
            for (; owed >= 1; owed--)
            {
                live.Add(new Particle
                {
                    position = transform.position,
                    velocity = worldVelocity,
                    energy = Random.Range(minEnergy, maxEnergy),
                    size = Random.Range(minSize, maxSize)
                });
            }
        }
    }
}
