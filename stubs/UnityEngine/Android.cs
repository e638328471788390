// Engine stand-in (not Unity): AndroidJavaClass/AndroidJavaObject. There is no Java VM: calls do
// nothing, and an object-typed result is a blank AndroidJavaObject (so chained calls go on), other
// results their default. Members as the game calls them.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject() { }
        public AndroidJavaObject(string className, params object[] args) { }

        public void Call(string methodName, params object[] args) { }
        public ReturnType Call<ReturnType>(string methodName, params object[] args) { return Blank<ReturnType>(); }
        public void CallStatic(string methodName, params object[] args) { }
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return Blank<ReturnType>(); }
        public FieldType Get<FieldType>(string fieldName) { return Blank<FieldType>(); }
        public FieldType GetStatic<FieldType>(string fieldName) { return Blank<FieldType>(); }
        public void Dispose() { }

        internal static T Blank<T>()
        {
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T))) return (T)Activator.CreateInstance(typeof(T), true);
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass() { }
        public AndroidJavaClass(string className) { }
    }
}
