/*
 * Answers type-hierarchy questions by walking Type.BaseType links: it lists ancestors, compares
 * types by full name, and checks whether a type or any of its ancestors equals a given type. An
 * OType wraps one Type and forwards to the static methods.
 */
using System;
using System.Collections.Generic;

namespace Origami.Help
{
    public class OType
    {

        Type _type;
        public OType(Type type)
        {
            _type = type;
        }

        /// <summary>
        /// The list starts at the direct base and excludes type itself; an interface or object
        /// gives an empty list.
        /// </summary>
        public static List<Type> GetBaseTypes(Type type)
        {
            List<Type> temp = new List<Type>();
            type = type.BaseType;
            while (type != null)
            {
                temp.Add(type);
                type = type.BaseType;
            }
            return temp;
        }

        public static bool IsSame(Type t1, Type t2)
        {
            return t1.FullName == t2.FullName;
        }

        /// <summary>
        /// The walk starts at parent itself, so HasBaseType(t, t) is true, and for string it checks
        /// string then object; interfaces are not checked.
        /// </summary>
        public static bool HasBaseType(Type parent, Type baseType)
        {
            if (baseType == null)
            {
                return false;
            }

            while (parent != null)
            {
                if (IsSame(parent, baseType))
                {
                    return true;
                }
                parent = parent.BaseType;
            }

            return false;
        }

        public string FullName
        {
            get
            {
                return _type.FullName;
            }
        }

        public string Name
        {
            get
            {
                return _type.Name;
            }
        }

        public string Namespace
        {
            get
            {
                return _type.Namespace;
            }
        }

        public Type BaseType
        {
            get
            {
                return _type.BaseType;
            }
        }

        /// <summary>
        /// Builds a new list on every read.
        /// </summary>
        public List<Type> BaseTypes
        {
            get
            {
                return GetBaseTypes(_type);
            }
        }

        public bool HasBaseType(Type type)
        {
            return HasBaseType(_type, type);
        }

        public bool IsSame(Type type)
        {
            return IsSame(_type, type);
        }
    }
}
