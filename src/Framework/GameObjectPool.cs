/*
 * Keeps inactive instances of one prefab for reuse. The constructor pre-creates initCount
 * instances, and Spawn pops the most recently added instance, creating one if the pool is empty.
 * ReturnObject pushes an instance back after checking the pool name. Instances are tracked by
 * instance ID in a dictionary, with a parallel list of IDs used as a last-in, first-out stack.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Framework
{
    public class GameObjectPool
    {
        //池子名称
        private string poolName = null;
        //初始化数量
        private int initCount = 0;
        //最大的池子的大小
        private int maxSize = 0;
        //池子的位置在场景里的tranform
        private Transform poolTransform = null;
        //池子的实例化预制
        private GameObject prefab = null;

        //池子里实际的对象 [具体对象的实例ID]
        private Dictionary<int, GameObject> objects = new Dictionary<int, GameObject>();
        //index
        private List<int> keys = new List<int>();


        //初始化函数
        public GameObjectPool(string poolName, GameObject poolObjectPrefab, int initCount, int maxSize, Transform pool)
        {
            this.poolName = poolName;
            this.initCount = initCount;
            this.maxSize = maxSize;
            poolTransform = pool;
            prefab = poolObjectPrefab;

            for (int i = 0; i < initCount; i++)
            {
                AddToPool(CreateInstance());
            }
        }

        //初始化的对象放入池中
        void AddToPool(GameObject go)
        {
            var key = go.GetInstanceID();
            // Adding an instance that is already pooled does nothing, so a double return cannot
            // put one ID on the stack twice.
            if (!objects.TryGetValue(key, out GameObject value))
            {
                keys.Add(key);
                objects.Add(key, go);
                // Passing false keeps the object's local transform values instead of preserving
                // its world position.
                go.transform.SetParent(poolTransform, false);
                go.SetActive(false);
            }
        }

        //实例化
        GameObject CreateInstance()
        {
            return GameObject.Instantiate(prefab);
        }

        public GameObject Spawn()
        {
            int len = keys.Count;
            if (len == 0)
            {
                AddToPool(CreateInstance());
                len++;
            }
            // The last key is taken, so the most recently returned object is reused first.
            // Example: after returning A and then B, Spawn gives B.
            var key = keys[len - 1];
            GameObject value = null;
            if (objects.TryGetValue(key, out value))
            {
                keys.RemoveAt(len - 1);
                objects.Remove(key);
            }
            else
            {
                keys.RemoveAt(len - 1);
            }

            // The object comes back inactive and still parented under poolTransform, so the caller
            // must activate and place it. If the key had no dictionary entry, the key is dropped
            // and null is returned.
            return value;
        }

        public void ReturnObject(string pool, GameObject po)
        {
            // On a name mismatch the error is only logged, and the object is neither pooled nor
            // destroyed.
            if (poolName.Equals(pool))
                AddToPool(po);
            else
                Debug.LogError("ReturnObjectToPool Error:" + poolName);
        }

    }
}
