// Stand-in for Unity's Android bridge. AndroidJavaClass and AndroidJavaObject hand calls to the
// stand-in native plug-ins: .NET classes marked [JavaClass("java.class.Name")], whose static
// members answer CallStatic/GetStatic and whose instances answer Call/Get.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class JavaClassAttribute : Attribute
    {
        public string Name { get; }
        public JavaClassAttribute(string name) { Name = name; }
    }

    public class AndroidJavaException : Exception { public AndroidJavaException(string message) : base(message) { } }
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaProxy
    {
        public readonly string javaInterface;
        public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }
    }

    public class AndroidJavaObject : IDisposable
    {
        protected Type type;
        protected object instance;
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic;

        internal AndroidJavaObject(object instance) { this.instance = instance; type = instance?.GetType(); }
        protected AndroidJavaObject() { }
        public AndroidJavaObject(string className, params object[] args)
        {
            type = Lookup(className);
            instance = Activator.CreateInstance(type, Unwrap(args));
        }

        /// <summary>The stand-in plug-in class for a Java class name; unknown names fail as on a device without it.</summary>
        internal static Type Lookup(string className)
        {
            Type t = AppDomain.CurrentDomain.GetAssemblies().Concat(LoadSdks())
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null); } })
                .FirstOrDefault(x => x.GetCustomAttribute<JavaClassAttribute>()?.Name == className);
            return t ?? throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
        }
        static Assembly[] LoadSdks()
        {
            try { return new[] { Assembly.Load("Sdks") }; } catch (Exception) { return new Assembly[0]; }
        }

        internal static object[] Unwrap(object[] args) => args?.Select(a => a is AndroidJavaObject j ? j.instance : a).ToArray();
        static object Wrap<T>(object v)
        {
            if (typeof(T) == typeof(AndroidJavaObject) || typeof(T) == typeof(AndroidJavaClass)) return v == null ? null : new AndroidJavaObject(v);
            if (v == null) return default(T);
            return typeof(T).IsInstanceOfType(v) ? v : Convert.ChangeType(v, typeof(T));
        }
        protected object Invoke(object target, BindingFlags flags, string method, object[] args)
        {
            object[] a = Unwrap(args) ?? new object[0];
            // An overload is chosen only by name and argument count, and the first one found wins,
            // whereas Java chooses the method by its exact signature.
            MethodInfo m = type.GetMethods(flags | Any).FirstOrDefault(x => x.Name == method && x.GetParameters().Length == a.Length);
            if (m == null) throw new AndroidJavaException("java.lang.NoSuchMethodError: " + method);
            try { return m.Invoke(target, a); }
            catch (TargetInvocationException e) { throw new AndroidJavaException(e.InnerException?.Message ?? e.Message); }
        }
        protected object Read(object target, BindingFlags flags, string field)
        {
            FieldInfo f = type.GetField(field, flags | Any);
            if (f != null) return f.GetValue(target);
            PropertyInfo p = type.GetProperty(field, flags | Any);
            if (p != null) return p.GetValue(target);
            throw new AndroidJavaException("java.lang.NoSuchFieldError: " + field);
        }

        public void Call(string method, params object[] args) => Invoke(instance, BindingFlags.Instance, method, args);
        public T Call<T>(string method, params object[] args) => (T)Wrap<T>(Invoke(instance, BindingFlags.Instance, method, args));
        public T Get<T>(string field) => (T)Wrap<T>(Read(instance, BindingFlags.Instance, field));
        public void CallStatic(string method, params object[] args) => Invoke(null, BindingFlags.Static, method, args);
        public T CallStatic<T>(string method, params object[] args) => (T)Wrap<T>(Invoke(null, BindingFlags.Static, method, args));
        public T GetStatic<T>(string field) => (T)Wrap<T>(Read(null, BindingFlags.Static, field));
        public object GetRawObject() => instance;
        /// <summary>
        /// Releases nothing, whereas on a device Dispose frees the Java reference.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { type = Lookup(className); }
    }
}
