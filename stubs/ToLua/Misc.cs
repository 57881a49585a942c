// Stand-in for ToLua (LuaInterface.Debugger, StringBuilderCache, EventObject/EventOp, LuaMethod, LuaField,
// LuaConstructor). EventObject carries a Lua-made handler and the operation (ev + f / ev - f) to a wrap's event
// setter. LuaMethod/LuaField/LuaConstructor call through reflection with their Lua arguments from slot 2
// (slot 1 is the wrapper object itself; an instance member takes its target first).
using System;
using System.Reflection;
using System.Text;
using static LuaInterface.LuaDLL;

namespace LuaInterface
{
    public static class Debugger
    {
        public static void Log(string msg, params object[] args) =>
            UnityEngine.Debug.Log(args.Length == 0 ? msg : string.Format(msg, args));
    }

    public static class StringBuilderCache
    {
        [ThreadStatic] static StringBuilder cached;

        public static StringBuilder Acquire(int capacity = 256)
        {
            StringBuilder sb = cached;
            if (sb == null) return new StringBuilder(capacity);
            cached = null;
            sb.Length = 0;
            return sb;
        }

        public static string GetStringAndRelease(StringBuilder sb)
        {
            string s = sb.ToString();
            cached = sb;
            return s;
        }
    }

    public enum EventOp { None, Add, Sub }

    public class EventObject
    {
        public EventOp op = EventOp.None;
        public Delegate func;
        public Type type;

        public EventObject(Type t) { type = t; }

        public override string ToString() => "event " + type.Name;
    }

    public class LuaMethod
    {
        MethodInfo method;

        public LuaMethod(MethodInfo m) { method = m; }

        public int Call(IntPtr L)
        {
            int n = 2;
            object target = method.IsStatic ? null : ToLua.CheckObject(L, n++, method.DeclaringType);
            ParameterInfo[] ps = method.GetParameters();
            var args = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++) args[i] = ToLua.ToVarObject(L, n + i, ps[i].ParameterType);
            object r = method.Invoke(target, args);
            if (method.ReturnType == typeof(void)) return 0;
            ToLua.Push(L, r);
            return 1;
        }

        public void Destroy() { method = null; }
    }

    public class LuaField
    {
        readonly FieldInfo fi;
        readonly PropertyInfo pi;

        public LuaField(FieldInfo f) { fi = f; }
        public LuaField(PropertyInfo p) { pi = p; }

        bool IsStatic => fi != null ? fi.IsStatic : (pi.GetGetMethod(true) ?? pi.GetSetMethod(true)).IsStatic;
        Type Owner => fi?.DeclaringType ?? pi.DeclaringType;

        public int Get(IntPtr L)
        {
            object target = IsStatic ? null : ToLua.CheckObject(L, 2, Owner);
            ToLua.Push(L, fi != null ? fi.GetValue(target) : pi.GetValue(target, null));
            return 1;
        }

        public int Set(IntPtr L)
        {
            int n = 2;
            object target = IsStatic ? null : ToLua.CheckObject(L, n++, Owner);
            object v = ToLua.ToVarObject(L, n, fi?.FieldType ?? pi.PropertyType);
            if (fi != null) fi.SetValue(target, v);
            else pi.SetValue(target, v, null);
            return 0;
        }
    }

    public class LuaConstructor
    {
        ConstructorInfo ctor;

        public LuaConstructor(ConstructorInfo c) { ctor = c; }

        public int Call(IntPtr L)
        {
            ParameterInfo[] ps = ctor.GetParameters();
            var args = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++) args[i] = ToLua.ToVarObject(L, 2 + i, ps[i].ParameterType);
            ToLua.Push(L, ctor.Invoke(args));
            return 1;
        }

        public void Destroy() { ctor = null; }
    }
}
