/*
 * Creates objects and calls methods chosen by name at runtime through reflection. Types are found
 * with Type.GetType or by scanning the assemblies loaded in the current domain, and methods with
 * Type.GetMethod, which sees only public members; every RunStaticMethod variant also handles
 * instance methods by building an instance with the parameterless constructor. The generic
 * variants cast the returned object to T.
 */
using System;
using System.Reflection;
using Origami.Collections;

namespace Origami.Help
{
    public class OReflex
    {
        public OReflex()
        {
        }

        /// <summary>
        /// Type.GetType needs an assembly-qualified name unless the type is in this assembly or
        /// mscorlib; an unknown name gives null, and CreateInstance then throws
        /// ArgumentNullException.
        /// </summary>
        public static T NewClass<T>(string className)
        {
            Type t = Type.GetType(className);
            object o = Activator.CreateInstance(t);
            return (T)o;
        }

        /// <summary>
        /// CreateInstance picks the constructor whose parameters match the runtime types of args;
        /// with no match it throws MissingMethodException.
        /// </summary>
        public static T NewClass<T>(string className, params object[] args)
        {
            Type t = Type.GetType(className);
            object o = Activator.CreateInstance(t, args);
            return (T)o;
        }

        public static T NewClass<T>(Type t, params object[] args)
        {
            object o = Activator.CreateInstance(t, args);
            return (T)o;
        }

        /// <summary>
        /// A static method runs without an instance; an instance method needs a public
        /// parameterless constructor, since an instance is created as the target. GetMethod only
        /// finds public members.
        /// </summary>
        public static void RunStaticMethod(string className, string staticMethod)
        {
            Type t = Type.GetType(className);
            var method = t.GetMethod(staticMethod);
            object o = method.IsStatic ? null : Activator.CreateInstance(t);
            method.Invoke(o, new object[0]);
        }

        /// <summary>
        /// An unknown method name leaves method null so reading IsStatic throws, an overloaded name
        /// makes GetMethod throw AmbiguousMatchException, and args must match the parameter count
        /// and types or Invoke throws.
        /// </summary>
        public static void RunStaticMethod(string className, string staticMethod, params object[] args)
        {
            Type t = Type.GetType(className);
            var method = t.GetMethod(staticMethod);
            object o = method.IsStatic ? null : Activator.CreateInstance(t);
            method.Invoke(o, args);
        }

        public static T RunStaticMethod<T>(string className, string staticMethod)
        {
            Type t = Type.GetType(className);
            var method = t.GetMethod(staticMethod);
            object o = method.IsStatic ? null : Activator.CreateInstance(t);
            return (T)method.Invoke(o, new object[0]);
        }

        public static T RunStaticMethod<T>(string className, string staticMethod, params object[] args)
        {
            Type t = Type.GetType(className);
            var method = t.GetMethod(staticMethod);
            object o = method.IsStatic ? null : Activator.CreateInstance(t);
            return (T)method.Invoke(o, args);
        }

        /// <summary>
        /// These overloads default dllName to Assembly-CSharp.dll, the assembly Unity builds from
        /// project scripts.
        /// </summary>
        public static T RunStaticMethod_Adv<T>(string className, string methodName, params object[] args)
        {
            return (T)RunStaticMethod_Adv("Assembly-CSharp.dll", className, methodName, args);
        }
        


        public static object RunStaticMethod_Adv(string className, string methodName, params object[] args)
        {
            return RunStaticMethod_Adv("Assembly-CSharp.dll",className,methodName,args);
        }

        /// <summary>
        /// When no assembly matches, the null result cast to a value type T throws
        /// NullReferenceException.
        /// </summary>
        public static T RunStaticMethod_Adv<T>(string dllName, string className, string methodName, params object[] args)
        {
            return (T)RunStaticMethod_Adv(dllName,className,methodName,args);
        }

        /// <summary>
        /// Picks assemblies whose file path ends with dllName. Assemblies without the class are
        /// skipped, and it returns null when no assembly matches. Only the first assembly holding
        /// the class is used.
        /// </summary>
        public static object RunStaticMethod_Adv(string dllName, string className, string methodName, params object[] args)
        {
            object o = null;
            Assembly[] Assemblies = AppDomain.CurrentDomain.GetAssemblies();
            string temp = string.Empty;
            foreach (Assembly asm in Assemblies)
            {
                temp = asm.Location;
                // Location is compared by suffix, so dllName may be a bare file name or a longer
                // tail of the path.
                if (temp.EndsWith(dllName))
                {
                    Type t = asm.GetType(className);
					if(t == null)
					{
						continue;
					}
                    MethodInfo method = t.GetMethod(methodName);
                    object oo = method.IsStatic ? null : Activator.CreateInstance(t);
                    o = method.Invoke(oo, args);
                    return o;
                }
            }
            return o;
        }
    }
}
