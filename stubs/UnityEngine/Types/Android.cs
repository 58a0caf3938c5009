// Part of the engine stand-in: AndroidJavaObject / AndroidJavaClass, which, as in a desktop Unity player, cannot reach Java.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal AndroidJavaObject() { }
        public T GetStatic<T>(string fieldName) => throw new UnityException("AndroidJavaObject is only supported on Android");
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) => throw new UnityException("AndroidJavaClass is only supported on Android (" + className + ")");
    }
}
