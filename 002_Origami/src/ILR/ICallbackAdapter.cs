/*
 * Lets classes written in ILRuntime script code implement Aio.ICallback so that host code can call
 * them. ILRuntime asks CreateCLRInstance for a wrapper around each script instance. Each ICallback
 * method on the wrapper looks up the script method of the same name with no parameters on first
 * use, caches it, and runs it through appdomain.Invoke. If the script type lacks the method, the
 * call does nothing, and the lookup is repeated on every call because the cache stays null.
 */
using System;
using System.Reflection;
using UnityEngine;
using Aio;
using ILRuntime.CLR.Method;
using ILRuntime.Runtime.Enviorment;
using ILRuntime.Runtime.Intepreter;
using AppDomain = ILRuntime.Runtime.Enviorment.AppDomain;

namespace ILR
{
    public class ICallbackAdapter : CrossBindingAdaptor
    {
        /// <summary>
        /// The host interface that script classes may inherit through this adaptor.
        /// </summary>
        public override Type BaseCLRType
        {
            get
            {
                return typeof(Aio.ICallback);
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

        internal class Adaptor : Aio.ICallback, CrossBindingAdaptorType
        {
            ILTypeInstance instance;
            AppDomain appdomain;

            /// <summary>
            /// Cached per wrapper and filled lazily by the matching ICallback method.
            /// </summary>
            IMethod f_OnConnected;
            IMethod f_OnAbort;
            IMethod f_OnDisconnect;
            IMethod f_OnConnecting;

            /// <summary>
            /// Leaves appdomain and instance unset; only the two-argument constructor, used by
            /// CreateCLRInstance, supplies them.
            /// </summary>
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
            /// Resolves the script type's override of object.ToString. When there is none, or when
            /// it is interpreted (ILMethod), the text comes from the wrapped instance's ToString;
            /// otherwise the type's full name is returned.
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


            #region ICallback
            public void OnConnected()
            {
                if (f_OnConnected == null)
                {
                    f_OnConnected = instance.Type.GetMethod("OnConnected", 0);
                }
                if (f_OnConnected != null)
                {
                    appdomain.Invoke(f_OnConnected, instance);
                }
            }

            public void OnAbort()
            {
                if (f_OnAbort == null)
                {
                    f_OnAbort = instance.Type.GetMethod("OnAbort", 0);
                }
                if (f_OnAbort != null)
                {
                    appdomain.Invoke(f_OnAbort, instance);
                }
            }

            public void OnDisconnect()
            {
                if (f_OnDisconnect == null)
                {
                    f_OnDisconnect = instance.Type.GetMethod("OnDisconnect", 0);
                }
                if (f_OnDisconnect != null)
                {
                    appdomain.Invoke(f_OnDisconnect, instance);
                }
            }

            public void OnConnecting()
            {
                if (f_OnConnecting == null)
                {
                    f_OnConnecting = instance.Type.GetMethod("OnConnecting", 0);
                }
                if (f_OnConnecting != null)
                {
                    appdomain.Invoke(f_OnConnecting, instance);
                }

            }
            #endregion

        }
    }
}
