/*
 * Scene singleton that owns every prefab pool, keyed by pool name, each pool being a GameObject
 * with a PoolPrefab component. CreatePrefabPool makes or returns a pool, and the lookup methods
 * read the dictionary. DestroyPrefabPool releases a pool, destroys its object and drops its entry,
 * and OnRelease does the same for all pools when the singleton is disposed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WeltaVel {
    /// <summary>
    /// 对象池管理类
    /// Prefab模式:PoolPrefab
    /// </summary>
    public class PoolManager : MonoSingleton<PoolManager> {
        private Dictionary<string, PoolPrefab> m_poolDict = new Dictionary<string, PoolPrefab>();

        public override void OnInit() {
            base.OnInit();
        }
        public override void OnRelease() {
            foreach(var _pool in m_poolDict.Values) {
                if(_pool != null) {
                    _pool.OnRelease();
                    Destroy(_pool.gameObject);
                }
            }
            m_poolDict.Clear();
        }

        //----------------动态资源池-------------
        /// <summary>
        /// 创建预制体池
        /// </summary>
        /// <param name="poolName">池名称</param>
        /// <param name="prefab">预制体原型</param>
        /// <param name="parent">父节点</param>
        /// <returns></returns>
        public PoolPrefab CreatePrefabPool(string poolName, GameObject prefab, Transform parent = null) {
            // A live pool already stored under the name is returned unchanged, so the prefab and
            // parent arguments are ignored for it.
            PoolPrefab pool = FindPrefabPool(poolName);
            if(pool == null) {
                if(m_poolDict.TryGetValue(poolName, out pool)) {
                    Log.Assert(Utility.Text.Format("预制体池名重复 [poolName = {0}]", poolName));
                    return pool;
                }
                // Without a parent, the pool sits under this manager's object.
                if(parent == null) parent = this.transform;
                // The GameObject is named poolName, and DestroyPrefabPool(PoolPrefab) relies on
                // that name to find the entry again.
                pool = new GameObject(poolName).AddComponent<PoolPrefab>();
                pool.OnInit(prefab);
                pool.transform.SetParent(parent);
                m_poolDict.Add(poolName, pool);
            }
            return pool;
        }
        public bool TryGetPrefabPool(string poolName,out PoolPrefab pool) {
            return m_poolDict.TryGetValue(poolName, out pool);
        }
        private PoolPrefab FindPrefabPool(string poolName) {
            PoolPrefab pool = null;
            m_poolDict.TryGetValue(poolName, out pool);
            return pool;
        }
        public void DestroyPrefabPool(string poolName) {
            PoolPrefab pool = null;
            if(m_poolDict.TryGetValue(poolName, out pool)) {
                if(pool != null) {
                    pool.OnRelease();
                    Destroy(pool.gameObject);
                }

                // The entry is removed even when its pool object was already destroyed.
                m_poolDict.Remove(poolName);
            }
        }
        public void DestroyPrefabPool(PoolPrefab pool) {
            if(pool != null) {
                // Finds the entry by the object's name, so a pool whose object was renamed is not
                // removed.
                DestroyPrefabPool(pool.name);
            }
        }
        public PoolPrefab GetPrefabPool(string poolName) {
            PoolPrefab pool = null;
            m_poolDict.TryGetValue(poolName, out pool);

            return pool;
        }
        public void CleanAllPrefabPool() {
            foreach(var pool in m_poolDict.Values) {
                if(pool != null) {
                    // Destroys idle instances only; the pools and their entries stay.
                    pool.Clean();
                }
            }
        }

        /// <summary>
        /// 创建空对象层
        /// </summary>
        public Transform CreateEmptyChild(string childName, int layer = 0) {
            // An existing child with this name is returned as it is, so layer applies only to a
            // newly made child.
            var child = gameObject.FindChild(childName);
            if(child == null) {
                child = new GameObject(childName);
                child.SetLayer(layer, false);
                child.transform.SetParent(transform);
                child.transform.ResetTransform();
            }
            return child.transform;
        }
    }
}
