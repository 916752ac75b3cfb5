// Stand-in for Unity's JNI bridge (UnityEngine.AndroidJavaObject / AndroidJavaClass): a Java class name
// is taken as the full name of a C# stand-in class, whose members are called by name.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal readonly Type type;
        internal readonly object instance;

        public AndroidJavaObject(string className, params object[] args)
        {
            type = FindType(className);
            instance = Activator.CreateInstance(type, Unwrap(args));
        }

        internal AndroidJavaObject(Type type, object instance)
        {
            this.type = type;
            this.instance = instance;
        }

        public void Call(string methodName, params object[] args) { Invoke(methodName, args); }

        public T Call<T>(string methodName, params object[] args) { return Wrap<T>(Invoke(methodName, args)); }

        public T GetStatic<T>(string fieldName)
        {
            FieldInfo f = type.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
            if (f == null) throw new MissingFieldException(type.FullName, fieldName);
            return Wrap<T>(f.GetValue(null));
        }

        object Invoke(string methodName, object[] args)
        {
            foreach (MethodInfo m in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
            {
                // This picks the first public method with that name and argument count. Unity
                // instead picks the Java method whose signature matches the argument types.
                if (m.Name != methodName || m.GetParameters().Length != args.Length) continue;
                try
                {
                    return m.Invoke(m.IsStatic ? null : instance, Unwrap(args));
                }
                catch (TargetInvocationException e)
                {
                    throw e.InnerException;
                }
            }
            throw new MissingMethodException(type.FullName, methodName);
        }

        static T Wrap<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject) && value != null && !(value is AndroidJavaObject))
                return (T)(object)new AndroidJavaObject(value.GetType(), value);
            return (T)value;
        }

        static object[] Unwrap(object[] args)
        {
            return Array.ConvertAll(args, a => a is AndroidJavaObject j ? j.instance : a);
        }

        internal static Type FindType(string className)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = a.GetType(className);
                if (t != null) return t;
            }
            throw new TypeLoadException("java class not found: " + className);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(FindType(className), null) { }
    }
}
