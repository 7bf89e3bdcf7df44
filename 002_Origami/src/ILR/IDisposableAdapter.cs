/*
 * Applies the same cross-binding pattern to System.IDisposable. ILRuntime wraps each script
 * instance in Adaptor, so host code can dispose script objects through the interface, for example
 * in a using statement.
 */
using System;
using System.Reflection;
using UnityEngine;
using ILRuntime.CLR.Method;
using ILRuntime.Runtime.Enviorment;
using ILRuntime.Runtime.Intepreter;
using AppDomain = ILRuntime.Runtime.Enviorment.AppDomain;

namespace ILR
{
    public class IDisposableAdapter : CrossBindingAdaptor
    {
        public override Type BaseCLRType
        {
            get
            {
                return typeof(System.IDisposable);
            }
        }

        public override Type AdaptorType
        {
            get
            {
                return typeof(Adaptor);
            }
        }

        public override object CreateCLRInstance(AppDomain appdomain, ILTypeInstance instance)
        {
            return new Adaptor(appdomain, instance);
        }

        internal class Adaptor : System.IDisposable, CrossBindingAdaptorType
        {
            ILTypeInstance instance;
            AppDomain appdomain;
            IMethod mDisposeMethod;
            public Adaptor()
            {

            }

            public Adaptor(AppDomain appdomain, ILTypeInstance instance)
            {
                this.appdomain = appdomain;
                this.instance = instance;
            }

            public ILTypeInstance ILInstance { get { return instance; } }

            /// <summary>
            /// Finds the script's parameterless Dispose on the first call and caches it. If the
            /// script type has none, nothing happens and the lookup repeats on the next call.
            /// </summary>
            public void Dispose()
            {
                if (mDisposeMethod == null)
                {
                    mDisposeMethod = instance.Type.GetMethod("Dispose", 0);
                }
                if (mDisposeMethod != null)
                {
                    appdomain.Invoke(mDisposeMethod, instance);
                }
            }


            /// <summary>
            /// Uses the same ToString resolution as the ICallback adaptor.
            /// </summary>
            public override string ToString()
            {
                IMethod m = appdomain.ObjectType.GetMethod("ToString", 0);
                m = instance.Type.GetVirtualMethod(m);
                if (m == null || m is ILMethod)
                {
                    return instance.ToString();
                }
                else
                    return instance.Type.FullName;
            }
        }
    }
}
