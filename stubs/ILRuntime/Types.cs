// Stand-in for ILRuntime's type and method handles (the interpreter is not on this machine):
// methods a script class declares are ILMethods, those it inherits from the runtime are CLRMethods.
using System;
using System.Reflection;

namespace ILRuntime.CLR.TypeSystem
{
    using ILRuntime.CLR.Method;

    /// <summary>
    /// Type and method handles that wrap .NET reflection, unlike ILRuntime, which interprets script
    /// types; a method counts as an ILMethod only when it is declared in the script type's own
    /// assembly.
    /// </summary>
    public interface IType
    {
        string FullName { get; }
        IMethod GetMethod(string name, int paramCount);
        IMethod GetVirtualMethod(IMethod method);
    }

    public class CLRType : IType
    {
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        protected readonly Type _type;

        public CLRType(Type type) { _type = type; }

        public string FullName { get { return _type.FullName; } }

        public IMethod GetMethod(string name, int paramCount)
        {
            MethodInfo m = Array.Find(_type.GetMethods(All), x => x.Name == name && x.GetParameters().Length == paramCount);
            return m == null ? null : Wrap(m);
        }

        // 本类型对该方法的最终实现
        public IMethod GetVirtualMethod(IMethod method)
        {
            Type[] ps = Array.ConvertAll(method.Info.GetParameters(), p => p.ParameterType);
            MethodInfo m = _type.GetMethod(method.Info.Name, All, null, ps, null);
            return m == null ? null : Wrap(m);
        }

        protected virtual IMethod Wrap(MethodInfo m) { return new CLRMethod(m); }
    }

    public class ILType : CLRType
    {
        public ILType(Type type) : base(type) { }

        protected override IMethod Wrap(MethodInfo m)
        {
            return m.DeclaringType.Assembly == _type.Assembly ? new ILMethod(m) : base.Wrap(m);
        }
    }
}

namespace ILRuntime.CLR.Method
{
    public interface IMethod
    {
        MethodInfo Info { get; }
    }

    public class CLRMethod : IMethod
    {
        public MethodInfo Info { get; }
        public CLRMethod(MethodInfo m) { Info = m; }
    }

    public class ILMethod : IMethod
    {
        public MethodInfo Info { get; }
        public ILMethod(MethodInfo m) { Info = m; }
    }
}
