// Stand-in for Unity (UnityEngine): the Java bridge. A Java class name such as "a.b.C" reaches the C#
// class of that full name under stubs/, and its members are found by name and argument count.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string aMessage) : base(aMessage) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        private const BindingFlags MEMBERS = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
        internal readonly Type mClass;
        internal readonly object mObject;

        public AndroidJavaObject(string aClassName, params object[] aArgs)
        {
            mClass = AndroidJNIHelper.FindClass(aClassName);
            object[] args = Unwrap(aArgs);
            ConstructorInfo constructor = mClass.GetConstructors().First(delegate (ConstructorInfo c) { return Fits(c.GetParameters(), args); });
            mObject = Run(delegate { return constructor.Invoke(args); });
        }

        internal AndroidJavaObject(Type aClass, object aObject)
        {
            mClass = aClass;
            mObject = aObject;
        }

        private static object[] Unwrap(object[] aArgs)
        {
            return (aArgs ?? new object[] { null }).Select(delegate (object a) { return a is AndroidJavaObject ? ((AndroidJavaObject)a).mObject : a; }).ToArray();
        }

        private static bool Fits(ParameterInfo[] aParameters, object[] aArgs)
        {
            if (aParameters.Length != aArgs.Length)
            {
                return false;
            }
            for (int i = 0; i < aArgs.Length; i++)
            {
                Type type = aParameters[i].ParameterType;
                if (aArgs[i] == null ? type.IsValueType : !type.IsInstanceOfType(aArgs[i]))
                {
                    return false;
                }
            }
            return true;
        }

        private static object Run(Func<object> aCall)
        {
            try
            {
                return aCall();
            }
            catch (TargetInvocationException e)
            {
                throw new AndroidJavaException(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
        }

        /// <summary>The class's own method of that name first, then its base classes'.</summary>
        private object Invoke(string aMethod, object[] aArgs)
        {
            object[] args = Unwrap(aArgs);
            for (Type type = mClass; type != null; type = type.BaseType)
            {
                foreach (MethodInfo method in type.GetMethods(MEMBERS | BindingFlags.DeclaredOnly))
                {
                    if (method.Name == aMethod && Fits(method.GetParameters(), args))
                    {
                        return Run(delegate { return method.Invoke(method.IsStatic ? null : mObject, args); });
                    }
                }
            }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: " + mClass.FullName + "." + aMethod);
        }

        private static T Convert<T>(object aResult)
        {
            if (aResult == null)
            {
                return default(T);
            }
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)Wrap(aResult);
            }
            if (typeof(T) == typeof(AndroidJavaObject[]))
            {
                return (T)(object)((System.Collections.IEnumerable)aResult).Cast<object>().Select(Wrap).ToArray();
            }
            return aResult is T ? (T)aResult : (T)System.Convert.ChangeType(aResult, typeof(T));
        }

        private static AndroidJavaObject Wrap(object aObject)
        {
            return aObject == null ? null : new AndroidJavaObject(aObject.GetType(), aObject);
        }

        /// <summary>
        /// Call and CallStatic share one search over static and instance methods, so either finds
        /// both kinds, unlike Unity, where Call reaches only instance methods and CallStatic only
        /// static ones.
        /// </summary>
        public void Call(string aMethod, params object[] aArgs) { Invoke(aMethod, aArgs); }
        public T Call<T>(string aMethod, params object[] aArgs) { return Convert<T>(Invoke(aMethod, aArgs)); }
        public void CallStatic(string aMethod, params object[] aArgs) { Invoke(aMethod, aArgs); }
        public T CallStatic<T>(string aMethod, params object[] aArgs) { return Convert<T>(Invoke(aMethod, aArgs)); }

        /// <summary>
        /// Unity's Get reads only an instance field and GetStatic only a static one; here both read
        /// either kind and fall back to a C# property of that name.
        /// </summary>
        public T Get<T>(string aField) { return GetStatic<T>(aField); }

        public T GetStatic<T>(string aField)
        {
            FieldInfo field = mClass.GetField(aField, MEMBERS);
            if (field != null)
            {
                return Convert<T>(field.GetValue(field.IsStatic ? null : mObject));
            }
            PropertyInfo property = mClass.GetProperty(aField, MEMBERS);
            if (property == null)
            {
                throw new AndroidJavaException("java.lang.NoSuchFieldError: " + aField);
            }
            return Convert<T>(property.GetValue(property.GetGetMethod().IsStatic ? null : mObject));
        }

        /// <summary>A handle for the Java object, as wide as a 64-bit phone's pointers; zero for null.</summary>
        public IntPtr GetRawObject() { return AndroidJNIHelper.Register(mObject); }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string aClassName) : base(AndroidJNIHelper.FindClass(aClassName), null) { }
    }

    /// <summary>Handed to Java as a Runnable.</summary>
    public delegate void AndroidJavaRunnable();

    /// <summary>A C# object handed to Java, called back by method name.</summary>
    public class AndroidJavaProxy
    {
        public readonly string javaInterface;

        public AndroidJavaProxy(string aJavaInterface) { javaInterface = aJavaInterface; }

        public object Invoke(string aMethod, params object[] aArgs)
        {
            foreach (MethodInfo method in GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            {
                ParameterInfo[] parameters = method.GetParameters();
                if (method.Name != aMethod || parameters.Length != aArgs.Length)
                {
                    continue;
                }
                object[] args = new object[aArgs.Length];
                bool isFit = true;
                for (int i = 0; i < aArgs.Length && isFit; i++)
                {
                    Type type = parameters[i].ParameterType;
                    args[i] = type == typeof(AndroidJavaObject) && aArgs[i] != null ? new AndroidJavaObject(aArgs[i].GetType(), aArgs[i]) : aArgs[i];
                    isFit = args[i] == null || type.IsInstanceOfType(args[i]);
                }
                if (isFit)
                {
                    return method.Invoke(this, args);
                }
            }
            throw new AndroidJavaException("No such proxy method: " + javaInterface + "." + aMethod);
        }
    }

    public static class AndroidJNIHelper
    {
        private const long FIRST_HANDLE = 0x7F0000000000;
        private static readonly Dictionary<long, object> mHandles = new Dictionary<long, object>();

        internal static Type FindClass(string aClassName)
        {
            Type type = typeof(AndroidJNIHelper).Assembly.GetType(aClassName);
            if (type == null)
            {
                throw new AndroidJavaException("java.lang.ClassNotFoundException: " + aClassName);
            }
            return type;
        }

        internal static IntPtr Register(object aObject)
        {
            if (aObject == null)
            {
                return IntPtr.Zero;
            }
            // Each call files the object under a new handle, one past the current count, and no
            // handle is removed, so one object gets a new pointer on every call, unlike Unity's
            // GetRawObject, which returns the same reference.
            long handle = FIRST_HANDLE + mHandles.Count + 1;
            mHandles[handle] = aObject;
            return new IntPtr(handle);
        }

        /// <summary>
        /// Returns the object registered under that handle, cast to T, rather than copying a Java
        /// array's elements as Unity does; a handle that was never registered throws
        /// KeyNotFoundException.
        /// </summary>
        public static T ConvertFromJNIArray<T>(IntPtr aArray) { return (T)mHandles[aArray.ToInt64()]; }
    }
}
