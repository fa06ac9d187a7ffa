// Unity's AndroidJavaObject / AndroidJavaClass (Java bridge on a device): plain stand-in that prints the calls.
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            EngineHost.Print("Android: new " + className + "(" + Args(args) + ")");
        }

        // A result object stands for what a call returned; it is not printed as created.
        protected AndroidJavaObject(string description, bool result)
        {
            className = description;
        }

        public void Call(string methodName, params object[] args)
        {
            EngineHost.Print("Android: " + className + "." + methodName + "(" + Args(args) + ")");
        }

        /// <summary>
        /// As in CallStatic and GetStatic, no Java runs here. Unlike Unity, which returns the Java
        /// result, asking for a string gives text naming the call, asking for an AndroidJavaObject
        /// gives a new object named that way, and any other type gives its default.
        /// </summary>
        public T Call<T>(string methodName, params object[] args)
        {
            EngineHost.Print("Android: " + className + "." + methodName + "(" + Args(args) + ")");
            return Result<T>(className + "." + methodName + "()");
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            EngineHost.Print("Android: " + className + "." + methodName + "(" + Args(args) + ")");
            return Result<T>(className + "." + methodName + "(" + Args(args) + ")");
        }

        public T GetStatic<T>(string fieldName)
        {
            return Result<T>(className + "." + fieldName);
        }

        public override string ToString()
        {
            return className;
        }

        static T Result<T>(string description)
        {
            if (typeof(T) == typeof(string))
                return (T)(object)description;
            if (typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject(description, true);
            return default(T);
        }

        static string Args(object[] args)
        {
            if (args == null)
                return "";
            return string.Join(", ", args.Select(a => a == null ? "null" : a.ToString()));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true)
        {
        }
    }
}
