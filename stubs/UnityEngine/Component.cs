// Stand-in for Unity's engine (UnityEngine): Component, Behaviour and MonoBehaviour.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }

        public Transform transform { get { return go.transform; } }

        public string tag { get { return go.tag; } set { go.tag = value; } }

        public override string name { get { return go.name; } set { go.name = value; } }

        public T GetComponent<T>() where T : class { return go.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [System.NonSerialized] internal bool started;

        // Calls the method by name once that much game time has passed.
        public void Invoke(string methodName, float time) { Engine.Later(this, methodName, time); }
    }

    [System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : System.Attribute
    {
        internal System.Type[] types;

        public RequireComponent(System.Type a, System.Type b = null, System.Type c = null) { types = new[] { a, b, c }; }
    }
}
