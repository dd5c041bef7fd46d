// Stand-in for the Android device and the network, which these machines lack: a Java class call
// is logged and answers its type's default; a web request fails at once.
using System;

namespace UnityEngine
{
    public class AndroidJavaClass : IDisposable
    {
        private readonly string className;

        public AndroidJavaClass(string className)
        {
            this.className = className;
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            CallStatic(methodName, args);
            return default(T);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Debug.Log("Android " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        public T GetStatic<T>(string fieldName)
        {
            Debug.Log("Android " + className + "." + fieldName);
            return default(T);
        }

        public void Dispose()
        {
        }
    }

    public class WWWForm
    {
    }

    public class WWW
    {
        public WWW(string url, WWWForm form)
        {
        }

        public string error
        {
            get { return "no network"; }
        }

        public string text
        {
            get { return ""; }
        }
    }
}
