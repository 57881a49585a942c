// Stand-in for ToLua (LuaInterface.DelegateFactory, DelegateTraits<T>): builds a delegate of any type that
// calls a LuaFunction (with an optional self table first). One expression-compiled builder per delegate type;
// the same (type, function, self) gives the same delegate instance, so removing a handler with -= works.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace LuaInterface
{
    public static class DelegateFactory
    {
        public sealed class LuaDelegate
        {
            readonly LuaFunction func;
            readonly LuaTable self;
            readonly Type ret;

            internal LuaDelegate(LuaFunction func, LuaTable self, Type ret)
            {
                this.func = func;
                this.self = self;
                this.ret = ret;
            }

            public object Invoke(object[] args) => func.Invoke(self, args, ret);
        }

        static readonly Dictionary<Type, Func<LuaDelegate, Delegate>> builders = new Dictionary<Type, Func<LuaDelegate, Delegate>>();

        // Builders are made on first use for any delegate type; nothing to fill here.
        public static void Init() { }

        public static Delegate CreateDelegate(Type t, LuaFunction func, LuaTable self = null)
        {
            if (func == null) return null;
            var key = (t, func, self);
            if (func.state.delegates.TryGetValue(key, out Delegate d)) return d;
            if (!builders.TryGetValue(t, out var build)) builders[t] = build = Builder(t);
            return func.state.delegates[key] = build(new LuaDelegate(func, self, t.GetMethod("Invoke").ReturnType));
        }

        static Func<LuaDelegate, Delegate> Builder(Type t)
        {
            var invoke = t.GetMethod("Invoke");
            var target = Expression.Parameter(typeof(LuaDelegate), "d");
            var ps = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
            Expression body = Expression.Call(target, typeof(LuaDelegate).GetMethod("Invoke"),
                Expression.NewArrayInit(typeof(object), ps.Select(p => Expression.Convert(p, typeof(object)))));
            if (invoke.ReturnType != typeof(void)) body = Expression.Convert(body, invoke.ReturnType);
            var inner = Expression.Lambda(t, body, ps);
            return Expression.Lambda<Func<LuaDelegate, Delegate>>(inner, target).Compile();
        }
    }

    public static class DelegateTraits<T>
    {
        public static Delegate Create(LuaFunction func) => DelegateFactory.CreateDelegate(typeof(T), func);
        public static Delegate Create(LuaFunction func, LuaTable self) => DelegateFactory.CreateDelegate(typeof(T), func, self);
    }
}
