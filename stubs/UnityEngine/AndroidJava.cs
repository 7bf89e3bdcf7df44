// Stand-in for UnityEngine's Android bridge (AndroidJavaObject, AndroidJavaClass); no device on this machine.
// A "Java" class is the stubs' .NET type of the same full name; members are called by name through reflection,
// and every call on the bridge is kept in Calls.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        // 桥上的每次调用: Java 类名, 方法, 参数
        public static readonly List<(string Class, string Method, object[] Args)> Calls = new List<(string, string, object[])>();
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        readonly Type _class;
        readonly object _obj;

        static AndroidJavaObject() { FrameDriver.Resetting += Calls.Clear; }

        // 包装一个已有的 Java 对象 (null 为类本身)
        internal AndroidJavaObject(Type cls, object obj)
        {
            _class = cls;
            _obj = obj;
        }

        protected static Type ClassOf(string className)
        {
            return typeof(AndroidJavaObject).Assembly.GetType(className, true);
        }

        public void Call(string method, params object[] args) { Invoke(method, args); }
        public T Call<T>(string method, params object[] args) { return As<T>(Invoke(method, args)); }
        public T CallStatic<T>(string method, params object[] args) { return As<T>(Invoke(method, args)); }
        public void CallStatic(string method, params object[] args) { Invoke(method, args); }

        public T GetStatic<T>(string field)
        {
            return As<T>(_class.GetField(field, All).GetValue(null));
        }

        object Invoke(string method, object[] args)
        {
            args = Unwrap(args);
            Calls.Add((_class.FullName, method, args));
            MethodInfo m = Array.Find(_class.GetMethods(All), x => x.Name == method && x.GetParameters().Length == args.Length)
                ?? throw new MissingMethodException(_class.FullName, method);
            return m.Invoke(m.IsStatic ? null : _obj, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        static object[] Unwrap(object[] args)
        {
            return Array.ConvertAll(args, a => a is AndroidJavaObject j ? j._obj : a);
        }

        static T As<T>(object r)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return r == null ? default : (T)(object)new AndroidJavaObject(r.GetType(), r);
            return (T)r;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(ClassOf(className), null) { }
    }
}

namespace java.util
{
    // java.util.ArrayList as seen through the bridge
    public class ArrayList : List<object>
    {
        public int size() { return Count; }
        public object get(int index) { return this[index]; }
    }
}

namespace com.unity3d.player
{
    // Unity's Android player class; currentActivity is the game's activity
    public class UnityPlayer
    {
        public static object currentActivity = new object();
    }
}

namespace com.rennotia
{
    // The platform SDK (NSDK0's commands): its commands (Download, ...) are the platform's; here the bridge keeps the call.
    public class NSDK
    {
        public static void Run(string name, string json) { }
    }
}
