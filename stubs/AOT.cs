// Stand-in for the AOT namespace of the Mono/Unity runtime: src/NativeCall.cs imports it. It holds no
// MonoPInvokeCallbackAttribute (ToLua's LuaInterface one is meant); the placeholder type makes the
// namespace exist for other assemblies.
namespace AOT
{
    internal static class NamespacePlaceholder { }
}
