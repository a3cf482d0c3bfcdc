/*
 * Per-type singleton that loads prefabs by name and keeps one PoolPrefab per pool name inside
 * PoolManager. In PopAsync, the first request for a name starts a single asynchronous load and
 * queues its callback, and later requests join that queue. When the load ends, the pool is created
 * and every queued callback receives its own instance. Once a pool exists, PopAsync and Copy hand
 * out instances at once and Push takes them back; subclasses supply the asset path and the pool
 * name.
 */
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;

namespace WeltaVel {
    /// <summary>
    /// 池(Prefab)工厂
    /// </summary>
    public abstract class PoolFactory<T> : ISingleton where T : class, new() {
        protected static T s_instance;
        public static T Instance {
            get {
                CreateSingleton();
                return s_instance;
            }
        }
        private static void CreateSingleton() {
            if(s_instance == null) {
                s_instance = new T();
                (s_instance as ISingleton).OnInit();
            }
        }
        public static bool Exist() {
            return s_instance != null;
        }
        public static void Dispose() {
            if(s_instance != null) {
                (s_instance as ISingleton).OnRelease();
                s_instance = null;
            }
        }

        private UnityEngine.Transform poolParent;
        public void OnInit() { //初始化，将池创建到指定父对象下
            // Named through GetPoolName, e.g. Modle_Pool for ModelPoolFactory; the
            // PoolManager.Instance call creates the manager if none exists.
            poolParent = new UnityEngine.GameObject(GetPoolName("Pool")).transform;
            MonoExtension.SetParent(poolParent, PoolManager.Instance.transform, 0);
        }
        public void OnRelease() {
            poolCreateCBK.Clear();
            // Exist is checked so that releasing during teardown does not create a new PoolManager
            // through Instance.
            if(PoolManager.Exist()) {
                foreach(var _pool in dicPool.Values) {
                    PoolManager.Instance.DestroyPrefabPool(_pool);
                }
            }
            dicPool.Clear();
            Object.Destroy(this.poolParent.gameObject);
            poolParent = null;
        }

        private Dictionary<string, PoolPrefab> dicPool = new Dictionary<string, PoolPrefab>();
        /// <summary>
        /// A key here means a load for that pool is in flight, and its list holds every callback
        /// waiting for it.
        /// </summary>
        private Dictionary<string, List<Action<PoolModel>>> poolCreateCBK = new Dictionary<string, List<Action<PoolModel>>>(); //重复创建池时的回调集

        /// <summary>
        /// 获取池名
        /// </summary>
        public abstract string GetPoolName(string _name);
        /// <summary>
        /// 得到完整资源路径
        /// </summary>
        protected abstract string GetFullPath(string _name);

        /// <summary>
        /// 加载池（异步）
        /// </summary>
        public void PopAsync(string _name, Action<PoolModel> _callback, bool _active = true) {
            // A null callback returns at once without starting a load.
            if(_callback == null) return;

            PoolPrefab pool;
            string _poolName = GetPoolName(_name);
            if(!dicPool.TryGetValue(_poolName, out pool)) {
                if(!poolCreateCBK.ContainsKey(_poolName)) {
                    poolCreateCBK.Add(_poolName, new List<Action<PoolModel>> { _callback });
                    LoadManager.Instance.LoadAsync<UnityEngine.GameObject>(GetFullPath(_name), _prefabGO => {
                        // If loading fails the queued callbacks are dropped, so a later request for
                        // that name loads again.
                        if(_prefabGO != null) {
                            pool = PoolManager.Instance.CreatePrefabPool(_poolName, _prefabGO, poolParent);
                            PoolStartCull(pool);
                            // The pool is registered before the callbacks run, so a callback that
                            // asks for the same name again is served at once instead of queuing a
                            // second load.
                            dicPool.Add(_poolName, pool);
                            List<Action<PoolModel>> _cbkList;
                            if(poolCreateCBK.TryGetValue(_poolName, out _cbkList)) {
                                for(int i = 0, max = _cbkList.Count; i < max; ++i) {
                                    // Each queued callback gets its own instance popped from the
                                    // new pool, in request order.
                                    poolCreateCBK[_poolName][i](new PoolModel(_poolName, pool.Pop(_active)));
                                }
                                poolCreateCBK[_poolName].Clear(); poolCreateCBK.Remove(_poolName);
                            }
                        } else poolCreateCBK.Remove(_poolName);
                    });
                } else poolCreateCBK[_poolName].Add(_callback);
            } else _callback(new PoolModel(_poolName, pool.Pop(_active)));
        }
        /// <summary>
        /// 加载物体（同步）
        /// </summary>
        public PoolModel Copy(string _poolName, bool _active = true) {
            // Takes a full pool name, such as PoolModel.PoolName, not an asset name, and works
            // only for pools already loaded; otherwise it logs and returns null.
            PoolPrefab pool;
            if(dicPool.TryGetValue(_poolName, out pool)) {
                return new PoolModel(_poolName, pool.Pop(_active));
            }
            UnityEngine.Debug.Log("复制失败！");
            return null;
        }
        /// <summary>
        /// 回收物体
        /// </summary>
        public void Push(PoolModel _pm) {
            // A null model, or one with a null object, is ignored.
            if(_pm != null && _pm.ModelGO != null) {
                PoolPrefab pool;
                if(dicPool.TryGetValue(_pm.PoolName, out pool)) {
                    pool.Push(_pm.ModelGO);
                }
                else {
                    // A model whose pool is unknown, e.g. after Dispose cleared the pools, is
                    // destroyed instead of stored.
                    UnityEngine.Debug.LogError("Push.Destroy!" + _pm.PoolName);
                    Object.Destroy(_pm.ModelGO);
                }
            }
        }

        protected virtual void PoolStartCull(PoolPrefab _pool) {
            // By default each pool keeps 10 idle instances with a cull delay of 5; subclasses
            // override this for other limits.
            _pool.StartCull(10, 5);
        }
    }
}
