// Stands in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy, JNI).
// A Java class name is the C# class of the same full name under stubs/Android ('$' = nested class);
// methods are found by name and argument count, fields and properties by name.
using System;
using System.Reflection;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message, Exception inner = null) : base(message, inner)
        {
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        private readonly Type type;
        private readonly object instance;

        public AndroidJavaObject(string className, params object[] args)
        {
            type = FindClass(className);
            args = Unwrap(args);
            // The first public constructor with as many parameters as arguments is used, whatever
            // its parameter types; Unity picks the Java constructor whose signature matches the
            // types of the arguments.
            foreach (ConstructorInfo ctor in type.GetConstructors())
            {
                if (ctor.GetParameters().Length == args.Length)
                {
                    instance = Run(() => ctor.Invoke(args), className + ".<init>");
                    return;
                }
            }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: " + className + ".<init>");
        }

        internal AndroidJavaObject(Type type, object instance)
        {
            this.type = type;
            this.instance = instance;
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(methodName, false, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Convert<T>(Invoke(methodName, false, args));
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Invoke(methodName, true, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Convert<T>(Invoke(methodName, true, args));
        }

        public T Get<T>(string fieldName)
        {
            return Convert<T>(Member(fieldName, false, null, false));
        }

        public void Set<T>(string fieldName, T val)
        {
            Member(fieldName, false, Unwrap(val), true);
        }

        public T GetStatic<T>(string fieldName)
        {
            return Convert<T>(Member(fieldName, true, null, false));
        }

        /// <summary>Nothing to release: no JNI reference is held.</summary>
        public void Dispose()
        {
        }

        internal static Type FindClass(string className)
        {
            Type type = typeof(AndroidJavaObject).Assembly.GetType(className.Replace('$', '+'));
            if (type == null)
            {
                throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
            }
            return type;
        }

        private object Invoke(string methodName, bool isStatic, object[] args)
        {
            if (!isStatic && instance == null)
            {
                throw new AndroidJavaException("java.lang.NoSuchMethodError: no instance for " + methodName);
            }
            return CallMethod(type, isStatic ? null : instance, methodName, Unwrap(args));
        }

        /// <summary>Finds the public method by name and argument count, preferring one whose parameter types fit.</summary>
        internal static object CallMethod(Type type, object target, string methodName, object[] args)
        {
            BindingFlags flags = BindingFlags.Public | (target == null ? BindingFlags.Static | BindingFlags.FlattenHierarchy : BindingFlags.Instance);
            MethodInfo found = null;
            foreach (MethodInfo method in type.GetMethods(flags))
            {
                // A later match on name and count replaces an earlier one only when every non-null
                // argument fits its parameter, so if none fits, the first match is still invoked
                // and the clash comes back through Run; Unity looks the method up by a signature
                // built from the argument types and throws NoSuchMethodError instead.
                if (method.Name == methodName && method.GetParameters().Length == args.Length && (found == null || Fits(method, args)))
                {
                    found = method;
                }
            }
            if (found == null)
            {
                throw new AndroidJavaException("java.lang.NoSuchMethodError: " + type.FullName + "." + methodName);
            }
            return Run(() => found.Invoke(target, args), type.FullName + "." + methodName);
        }

        private static bool Fits(MethodInfo method, object[] args)
        {
            ParameterInfo[] parameters = method.GetParameters();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] != null && !parameters[i].ParameterType.IsInstanceOfType(args[i]))
                {
                    return false;
                }
            }
            return true;
        }

        private object Member(string name, bool isStatic, object value, bool set)
        {
            BindingFlags flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            object target = isStatic ? null : instance;
            FieldInfo field = type.GetField(name, flags);
            // A public property of that name also answers when no field does; Unity's Get, Set and
            // GetStatic reach only Java fields.
            PropertyInfo property = field == null ? type.GetProperty(name, flags) : null;
            if ((field == null && property == null) || (!isStatic && instance == null))
            {
                throw new AndroidJavaException("java.lang.NoSuchFieldError: " + type.FullName + "." + name);
            }
            return Run(() =>
            {
                if (set && field != null) field.SetValue(target, value);
                else if (set) property.SetValue(target, value);
                return field != null ? field.GetValue(target) : property.GetValue(target);
            }, type.FullName + "." + name);
        }

        /// <summary>Exceptions on the Java side reach C# as AndroidJavaException, as through JNI.</summary>
        private static object Run(Func<object> call, string what)
        {
            try
            {
                return call();
            }
            catch (TargetInvocationException e)
            {
                throw new AndroidJavaException(what + ": " + e.InnerException.Message, e.InnerException);
            }
            catch (ArgumentException e)
            {
                throw new AndroidJavaException(what + ": " + e.Message, e);
            }
        }

        /// <summary>C# side to Java side: AndroidJavaObjects give their Java object; the rest cross as they are.</summary>
        internal static object[] Unwrap(object[] args)
        {
            object[] result = new object[args == null ? 0 : args.Length];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = Unwrap(args[i]);
            }
            return result;
        }

        private static object Unwrap(object value)
        {
            AndroidJavaObject javaObject = value as AndroidJavaObject;
            // An AndroidJavaClass passed as an argument crosses as null here, because its instance
            // is null; in Unity it crosses as the Java Class object.
            return javaObject != null ? javaObject.instance : value;
        }

        /// <summary>Java side to C# side: Java objects cross as AndroidJavaObject; primitives, strings, proxies and runnables as they are.</summary>
        internal static object Wrap(object value)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value is AndroidJavaProxy || value is AndroidJavaRunnable)
            {
                return value;
            }
            return new AndroidJavaObject(value.GetType(), value);
        }

        private static T Convert<T>(object value)
        {
            value = Wrap(value);
            if (value == null || value is T)
            {
                return (T)value;
            }
            if (typeof(T) == typeof(string))
            {
                return (T)(object)value.ToString();
            }
            return (T)System.Convert.ChangeType(value, typeof(T));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(FindClass(className), null)
        {
        }
    }

    /// <summary>
    /// A C# object standing for a Java interface; the Java side calls its public methods by name.
    /// </summary>
    public class AndroidJavaProxy
    {
        /// <summary>The interface is not checked: the Java side only calls methods by name.</summary>
        public AndroidJavaProxy(string javaInterface)
        {
        }

        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            object[] csArgs = new object[args == null ? 0 : args.Length];
            for (int i = 0; i < csArgs.Length; i++)
            {
                csArgs[i] = AndroidJavaObject.Wrap(args[i]);
            }
            return AndroidJavaObject.Wrap(AndroidJavaObject.CallMethod(GetType(), this, methodName, csArgs)) as AndroidJavaObject;
        }
    }
}
