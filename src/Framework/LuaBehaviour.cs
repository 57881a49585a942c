using Extension;
using UnityEngine;

namespace Framework
{
    /// <summary>
    /// Ties a view to the Lua table named like its GameObject: calls name.Awake(gameObject),
    /// name.Start() and name.OnDestroy() where that table has them.
    /// </summary>
    public class LuaBehaviour : MonoBehaviour
    {
        // A clone that already carried this component wakes before the managers rename it.
        string Table { get { return name.Replace("(Clone)", ""); } }

        void Awake()
        {
            var lua = ExtensionUtil.GetLuaManager();
            if (lua != null) lua.CallLuaFunction(Table + ".Awake", gameObject);
        }

        void Start()
        {
            var lua = ExtensionUtil.GetLuaManager();
            if (lua != null) lua.CallLuaFunction(Table + ".Start");
        }

        void OnDestroy()
        {
            var lua = ExtensionUtil.GetLuaManager();
            if (lua != null) lua.CallLuaFunction(Table + ".OnDestroy");
        }
    }
}
