// Stand-in for the Unity engine: only the UnityEngine members that the scripts call, so they run without Unity.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        LinuxEditor,
        Android
    }

    public static class Application
    {
        // There is no device here: a run sets the platform.
        public static RuntimePlatform platform = RuntimePlatform.LinuxEditor;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    // The Java object is a C# object here; its public methods are called by name.
    public class AndroidJavaObject
    {
        private readonly object target;

        internal AndroidJavaObject(object target)
        {
            this.target = target;
        }

        public void Call(string methodName, params object[] args)
        {
            Call<object>(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return (T)target.GetType().GetMethod(methodName).Invoke(target, args);
        }
    }

    public class AndroidJavaClass : IDisposable
    {
        private readonly Type type;

        public AndroidJavaClass(string className)
        {
            type = Type.GetType(className, true);
        }

        // Only ever asked for a Java object.
        public T CallStatic<T>(string methodName, params object[] args)
        {
            return (T)(object)new AndroidJavaObject(type.GetMethod(methodName).Invoke(null, args));
        }

        public void Dispose()
        {
        }
    }

    public class Object
    {
        /// <summary>
        /// This does nothing in the stub, whereas Unity keeps the object alive through scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    /// <summary>
    /// Unity calls a component's Update every frame; nothing here does, so the program and the
    /// tests call Update themselves.
    /// </summary>
    public class MonoBehaviour : Object
    {
    }

    public class GameObject : Object
    {
        private static readonly List<GameObject> objects = new List<GameObject>();
        private readonly List<MonoBehaviour> components = new List<MonoBehaviour>();
        private readonly string name;

        public GameObject(string name)
        {
            this.name = name;
            lock (objects)
            {
                objects.Add(this);
            }
        }

        public static GameObject Find(string name)
        {
            lock (objects)
            {
                return objects.Find(o => o.name == name);
            }
        }

        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            T component = new T();
            components.Add(component);
            return component;
        }

        /// <summary>
        /// A method that no component has is silently skipped in this stub, whereas Unity's
        /// SendMessage logs an error by default.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour component in components)
            {
                MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (method != null)
                {
                    method.Invoke(component, new object[] { value });
                }
            }
        }
    }
}
