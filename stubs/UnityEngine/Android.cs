// Stand-in for Unity's AndroidJavaClass: its CallStatic is the Android device's side, which logs and records each call.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaClass
    {
        /// <summary>Every static call the device received: class, method and arguments (host-only).</summary>
        public static readonly List<(string Class, string Method, object[] Args)> Calls = new List<(string, string, object[])>();

        private readonly string className;

        public AndroidJavaClass(string className)
        {
            this.className = className;
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Debug.Log($"Android {className}.{methodName}({string.Join(", ", args.Select(a => a is string ? $"\"{a}\"" : a))})");
            Calls.Add((className, methodName, args));
        }
    }
}
