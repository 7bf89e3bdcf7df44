// Stand-in for ILRuntime's interpreter domain and cross-binding (the interpreter is not on this machine):
// a script object is a plain .NET object, and its methods run by reflection.
using System;
using System.Reflection;
using ILRuntime.CLR.Method;
using ILRuntime.CLR.TypeSystem;
using ILRuntime.Runtime.Intepreter;

namespace ILRuntime.Runtime.Enviorment
{
    public class AppDomain
    {
        public IType ObjectType { get; } = new CLRType(typeof(object));

        public object Invoke(IMethod m, object instance, params object[] p)
        {
            object target = instance is ILTypeInstance i ? i.Object : instance;
            return m.Info.Invoke(target, BindingFlags.DoNotWrapExceptions, null, p, null);
        }
    }

    // 让脚本类实现 CLR 接口的适配器
    public abstract class CrossBindingAdaptor
    {
        public abstract Type BaseCLRType { get; }
        public abstract Type AdaptorType { get; }
        public abstract object CreateCLRInstance(AppDomain appdomain, ILTypeInstance instance);
    }

    public interface CrossBindingAdaptorType
    {
        ILTypeInstance ILInstance { get; }
    }
}

namespace ILRuntime.Runtime.Intepreter
{
    // 脚本类的一个对象
    public class ILTypeInstance
    {
        public readonly object Object;
        public ILType Type { get; }

        public ILTypeInstance(object obj)
        {
            Object = obj;
            Type = new ILType(obj.GetType());
        }

        public override string ToString() { return Object.ToString(); }
    }
}
