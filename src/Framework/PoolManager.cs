/*
 * Keeps named GameObjectPool instances under one shared "ObjectPool" container, which is created
 * lazily as a child of this manager. Spawn and recycle calls are forwarded to the pool by name.
 * Unknown names are logged rather than thrown: Spawn logs an error and returns null, and Recycle
 * warns and leaves the object untouched.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Framework{

    public class PoolManager : ManagerComponent{
        // 对象池的父物体
        private Transform _poolContainer;
        Transform PoolContainer{
            get {
                // The container is created on first access with unit scale and zero local position
                // under this manager, and every pool created afterwards is handed the same
                // transform.
                if (_poolContainer == null) {
                    // 创建容器
                    GameObject containerGo = new GameObject("ObjectPool");
					containerGo.transform.SetParent(this.transform);
					containerGo.transform.localScale = Vector3.one;
					containerGo.transform.localPosition = Vector3.zero;
                    _poolContainer = containerGo.transform;
                }
                
                return _poolContainer;
            }
        }
        
        // 存储不同类型对象池的字典
        private Dictionary<string, GameObjectPool> poolDict = new Dictionary<string, GameObjectPool>();
        
        // 创建新的对象池
        public GameObjectPool CreatePool(string poolName, int initSize, int maxSize, GameObject prefab){
            GameObjectPool newPool = new GameObjectPool(poolName, prefab, initSize, maxSize, PoolContainer);            
            // Assigning through the indexer replaces an existing pool with the same name instead
            // of throwing, and the old pool can no longer be reached from here.
            poolDict[poolName] = newPool;
            
            return newPool;
        }


        // 获取指定名称的对象池
        public GameObjectPool GetPool(string poolName){
            if (poolDict.ContainsKey(poolName)){
                return poolDict[poolName];
            }
            
            return null;
        }
        // 从指定池获取对象
        public GameObject Spawn(string poolName){
            GameObject obj=null;
            if (poolDict.ContainsKey(poolName)){
                GameObjectPool pool = poolDict[poolName];
                obj = pool.Spawn();
                // A null from the pool is only logged as a warning and is still returned, so
                // callers must check for null themselves.
                if (obj == null){
                    Debug.LogWarning("No object available in pool: " + poolName);
                }
            }else{
                
                Debug.LogError("Invalid pool name: " + poolName);
            }
            return obj;
            
        }
        
        // 归还对象到池
        public void Recycle(string poolName, GameObject go){
            if (poolDict.ContainsKey(poolName)){
                GameObjectPool pool = poolDict[poolName];
                 pool.ReturnObject(poolName, go);
            }else{
                Debug.LogWarning("No pool with name: " + poolName);
            }
        }
    }


}
