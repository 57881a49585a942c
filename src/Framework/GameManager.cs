/*
 * Instantiates prefabs from ResManager under the main camera's transform. EnterGame loads build
 * scene 1 additively and places the game prefab. OpenView reuses a child of the same name or
 * instantiates a new one. Both ensure a LuaBehaviour is present and hand the object to an optional
 * Lua callback, disposing it after the call. ExitGame undoes EnterGame's sleep and camera changes
 * and unloads scene 1, and the pool methods wrap PoolManager with transform resets.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Framework;
using System.Collections;
using DG.Tweening;
using LuaInterface;
using Extension;

namespace Framework
{
    public class GameManager : ManagerComponent
    {
        /// <summary>
        /// Cached on first access and never refreshed while it is non-null.
        /// </summary>
        private Transform _canvasContainer;

        public GameManager() : base()
        {

        }

        private Transform canvasContainer
        {
            get
            {
                if (_canvasContainer == null)
                {
                    var uiCanvas = Camera.main.gameObject;
                    if (uiCanvas != null)
                    {
                        _canvasContainer = uiCanvas.transform;
                    }
                }
                return _canvasContainer;
            }
        }

        #region ----Game Management----
        /// <summary>
        /// 进入游戏
        /// </summary>
        public void EnterGame(string name, LuaFunction func = null)
        {
            // Scene data is recorded before the load even starts.
            NativeCall.AddSceneData(SceneData.Game, name);
            // Keeps the screen awake during play; ExitGame restores the system setting.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            StartCoroutine(OnEnterGame(name, func));
            ExtensionUtil.CollectGarbage();
        }

        IEnumerator OnEnterGame(string name, LuaFunction func)
        {
            // Additive mode keeps the current scene loaded alongside scene 1.
            AsyncOperation operation = SceneManager.LoadSceneAsync(1, LoadSceneMode.Additive);
            yield return operation;
            var prefab = ResManager.LoadPrefab(name);
            if (prefab == null)
            {
                // A missing prefab ends the coroutine without calling or disposing func, and the
                // scene camera stays enabled.
                yield break;
            }
            yield return new WaitForEndOfFrame();
            GameObject go = Instantiate(prefab);
            go.name = name;
            // Parent is set first, then local scale and position are reset so the object sits at
            // the container's origin.
            go.transform.parent = canvasContainer;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            // LuaBehaviour is added only when the prefab lacks one, so there is never a duplicate.
            if (go.GetComponent<LuaBehaviour>() == null)
            {
                go.AddComponent<LuaBehaviour>();
            }
            if (func != null)
            {
                func.Call(go);
                func.Dispose();
            }
            // The scene camera is switched off only after the callback has run.
            ViewManager.SetSceneCameraEnabled(false);
        }

        /// <summary>
        /// 退出游戏
        /// </summary>
        public void ExitGame()
        {
            ViewManager.SetSceneCameraEnabled(true);
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            SceneManager.UnloadSceneAsync(1);
            ExtensionUtil.CollectGarbage();
        }
        #endregion

        #region ----View----
        /// <summary>
        /// 加载视图
        /// </summary>
        public void OpenView(string name, LuaFunction func = null)
        {
            NativeCall.AddSceneData(SceneData.View, name);
            StartCoroutine(OnCreateView(name, func));
        }
        IEnumerator OnCreateView(string name, LuaFunction func = null)
        {
            // Find checks direct children only, including inactive ones. A view hidden by
            // HideOrDestroy is handed to func as it is, without being reactivated.
            Transform child = canvasContainer.Find(name);
            if (child != null)
            {
                if (func != null)
                {
                    func.Call(child.gameObject);
                    func.Dispose();
                }
                yield break;
            }
            yield return new WaitForEndOfFrame();
            var prefab = ResManager.LoadPrefab(name);
            yield return new WaitForEndOfFrame();
            if (prefab == null)
            {
                yield break;
            }
            GameObject go = Instantiate(prefab);
            go.name = name;
            go.transform.parent = canvasContainer;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            if (go.GetComponent<LuaBehaviour>() == null)
            {
                go.AddComponent<LuaBehaviour>();
            }
            // The extra frame passes before the callback, so func receives an object that has
            // already been through its first frame.
            yield return new WaitForEndOfFrame();
            if (func != null)
            {
                func.Call(go);
                func.Dispose();
            }
            Extension.Logger.LogDebug("Create View:" + name);
        }
        /// <summary>
        /// 删除视图
        /// </summary>
        public void HideOrDestroy(GameObject go, bool isDestroy)
        {
            // Hiding instead of destroying keeps the name, so a later OpenView finds and reuses
            // it.
            if (go == null) { return; }
            if (isDestroy)
            {
                Destroy(go);
            }
            else
            {
                go.SetActive(false);
            }
        }
        #endregion

        #region ----Game Object Pool----
        /// <summary>
        /// 预加载对像池
        /// </summary>
        public void CreatePool(string poolName, int initSize, int maxSize, string assetName)
        {
            var go = ResManager.LoadAsset<GameObject>(assetName);
            PoolManager.CreatePool(poolName, initSize, maxSize, go);
        }
        /// <summary>
        /// 获取对像池里的对像
        /// </summary>
        public GameObject SpawnFromPool(string poolName, GameObject parent)
        {
            // Every spawn is reparented, reset to the local origin with identity scale and
            // rotation, and activated.
            GameObject go = PoolManager.Spawn(poolName);
            go.transform.SetParent(parent.transform);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.transform.localEulerAngles = Vector3.zero;
            go.SetActive(true);
            return go;
        }

        /// <summary>
        /// 对像池里的对像回收对像池
        /// </summary>
        public void RecycleToPool(string poolName, GameObject go)
        {
            // DOKill(false) stops the transform's tweens without completing them, so a recycled
            // object does not keep animating.
            go.transform.DOKill(false);
            PoolManager.Recycle(poolName, go);
        }
        #endregion
    }
}
