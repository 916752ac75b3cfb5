// Stand-in for Unity's engine (UnityEngine): the engine's components the scripts use. Nothing is drawn
// or heard: each keeps the state that the scripts set and read.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class MeshRenderer : Component
    {
        /// <summary>
        /// Here materials is a plain field, so reads share the array. Unity's getter returns a new
        /// array of instanced copies.
        /// </summary>
        public Material[] materials = { new Material() };
    }

    public class Mesh : Object
    {
        Vector3[] meshVertices = new Vector3[0];
        int[] meshTriangles = new int[0];

        // As in Unity, the getters hand out copies.
        public Vector3[] vertices { get { return (Vector3[])meshVertices.Clone(); } set { meshVertices = (Vector3[])value.Clone(); } }
        public int[] triangles { get { return (int[])meshTriangles.Clone(); } set { meshTriangles = (int[])value.Clone(); } }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Camera : Behaviour
    {
    }

    public class Rigidbody : Component
    {
    }

    public class Collision
    {
    }

    public struct Bounds
    {
        public Vector3 center, size;

        public bool Intersects(Bounds o)
        {
            return System.Math.Abs(center.x - o.center.x) * 2 <= size.x + o.size.x
                && System.Math.Abs(center.y - o.center.y) * 2 <= size.y + o.size.y
                && System.Math.Abs(center.z - o.center.z) * 2 <= size.z + o.size.z;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;

        // A box at the object's world position, sized by its scale.
        public Bounds bounds { get { return new Bounds { center = transform.position, size = transform.lossyScale }; } }
    }

    public class CapsuleCollider : Collider
    {
    }

    public class MeshCollider : Collider
    {
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play() { }

        public void Stop() { }
    }

    public class ParticleSystem : Component
    {
        Color startColor = Color.white;

        public MainModule main { get { return new MainModule { system = this }; } }

        public void Play() { }

        public struct MainModule
        {
            internal ParticleSystem system;

            public Color startColor { get { return system.startColor; } set { system.startColor = value; } }
        }
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        public float length;
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    // Each state plays the clip of its name; an event calls its method on this object when the clip
    // time passes it.
    public class Animator : Behaviour
    {
        public float speed = 1f;
        public List<AnimationClip> clips = new List<AnimationClip>();
        AnimationClip current;
        float time;

        public void Play(string stateName) { Play(stateName, -1, 0f); }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            current = clips.Find(c => c.name == stateName);
            time = current == null ? 0f : normalizedTime * current.length;
        }

        internal void Advance(float deltaTime)
        {
            if (current == null) return;
            AnimationClip clip = current;
            float before = time;
            time = System.Math.Min(time + deltaTime * speed, clip.length);
            foreach (AnimationEvent e in clip.events)
                if (e.time > before && e.time <= time) gameObject.SendMessage(e.functionName);
        }
    }
}
