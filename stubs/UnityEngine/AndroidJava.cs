// Stand-in for UnityEngine's AndroidJavaClass/AndroidJavaObject: the device here runs no Java and has no other
// apps installed. Objects answer with empty objects, lists are empty, static strings are their own field names.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public T Call<T>(string methodName, params object[] args) => Answer<T>(className + "." + methodName);
        public void Call(string methodName, params object[] args) { }
        public T Get<T>(string fieldName) => default;
        public T CallStatic<T>(string methodName, params object[] args) => Answer<T>(className + "." + methodName);
        public T GetStatic<T>(string fieldName) => typeof(T) == typeof(string) ? (T)(object)fieldName : Answer<T>(className + "." + fieldName);
        public void Dispose() { }

        static T Answer<T>(string name) =>
            typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(name) : default;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
