// Stand-in for the Unity engine (UnityEngine.AndroidJavaObject, UnityEngine.AndroidJavaClass):
// a plain stand-in of the phone's activity. Every call is recorded in AndroidJavaObject.Calls;
// a call returns what a test set with SetResult for that method or field name, else default(T),
// except that an AndroidJavaObject result not set is a new stand-in object named after the member
// (so "currentActivity" and the managers reached from it exist, as on a phone).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public class CallRecord
        {
            public string Target, Method;
            public object[] Args;
            public override string ToString() { return Target + "." + Method + "(" + string.Join(", ", Args) + ")"; }
        }

        public static readonly List<CallRecord> Calls = new List<CallRecord>();
        static readonly Dictionary<string, object> results = new Dictionary<string, object>();

        static AndroidJavaObject() { Host.OnReset += () => { Calls.Clear(); results.Clear(); }; }

        public static void SetResult(string method, object value) { results[method] = value; }

        public readonly string Name;

        public AndroidJavaObject(string className, params object[] args) { Name = className; }

        T Answer<T>(string member, object[] args)
        {
            Calls.Add(new CallRecord { Target = Name, Method = member, Args = args ?? new object[0] });
            object v;
            if (results.TryGetValue(member, out v)) return (T)v;
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(member);
            return default(T);
        }

        public void Call(string methodName, params object[] args) { Answer<object>(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return Answer<T>(methodName, args); }
        public T GetStatic<T>(string fieldName) { return Answer<T>(fieldName, null); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
