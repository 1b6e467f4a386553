using UnityEngine;

namespace Extentons.Bridge
{
    /// <summary>
    /// Calls static methods of a native Android class, named in full, through AndroidJavaClass.
    /// </summary>
    public class AndroidStaticBridge : INativeBridge
    {
        private readonly AndroidJavaClass _class;

        public AndroidStaticBridge(string className)
        {
            _class = new AndroidJavaClass(className);
        }

        public void Invoke(string method, params object[] args)
        {
            _class.CallStatic(method, args);
        }
    }
}
