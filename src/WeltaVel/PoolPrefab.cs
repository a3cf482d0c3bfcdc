/*
 * Keeps idle copies of one prefab as inactive children of this object. Pop reuses the most
 * recently stored copy or instantiates a new one, and Push deactivates a copy and stores it.
 * StartCull sets how many idle copies are kept and whether a scheduled Cull trims the extra ones
 * or Push refuses them. OnInit must supply the prefab before Pop can create copies.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace WeltaVel {
    /// <summary>
    /// 轻量级预制体资源池：不在Prefab上挂载其他控制脚本
    /// </summary>
    public class PoolPrefab : MonoBehaviour {
        /// <summary>
        /// Every copy is renamed to the prefab's name, dropping the (Clone) suffix that Instantiate
        /// adds.
        /// </summary>
        private string m_defaultName = string.Empty;
        public GameObject m_prefab;
        public List<GameObject> m_instanceList = new List<GameObject>();
        /// <summary>
        /// This is zero until StartCull runs, and with no cull schedule Push then destroys every
        /// copy, Preload's included.
        /// </summary>
        private uint m_cullAbove;//池内对象上限
        private Coroutine m_cullCoroutine;

        public void OnInit(GameObject prefab) {
            m_prefab = prefab;
            if(prefab != null) m_defaultName = prefab.name;
        }
        public void OnRelease() {
            StopCull();
            Clean();
            m_prefab = null;
        }

        //预加载
        public void Preload(int count) {
            for(int i = 0; i < count; ++i) {
                Push(Instantiate());
            }
        }
        //清理
        public void Clean() {
            foreach(var _item in m_instanceList) {
                Destroy(_item);
            }
            m_instanceList.Clear();
        }
        //放回
        public void Push(GameObject instance) {
            // If this pool has been destroyed, the instance is left as it is.
            if(this != null) {
                instance.SetActive(false);
                // Without a running cull schedule only up to m_cullAbove instances are kept and
                // the rest destroyed, so an uncull pool never grows past its limit.
                if(m_cullCoroutine != null || m_instanceList.Count < m_cullAbove) {
                    instance.transform.SetParent(this.transform);
                    instance.transform.ResetTransform();
                    m_instanceList.Add(instance);
                    instance.name = m_defaultName;
                } else {
                    Destroy(instance);
                }
            }
        }
        public void Push<T>(T t) where T : Component {
            Push(t.gameObject);
        }
        //创建
        public GameObject Pop(bool _active=true) {
            if(m_instanceList.Count > 0) {
                // Scans from the end and skips destroyed entries; those stay in the list until
                // Clean or Cull removes them.
                for(int i = m_instanceList.Count - 1; i >= 0; i--) {
                    var _temp = m_instanceList[i];
                    if(_temp != null) {
                        // A reused copy is still a child of the pool, while a new one from
                        // Instantiate has no parent.
                        if(_active) _temp.SetActive(true);
                        m_instanceList.RemoveAt(i);
                        return _temp;
                    }
                }
            }
            // Returns null when no prefab is set, e.g. after OnRelease.
            return Instantiate();
        }
        public T Pop<T>() where T : Component {
            GameObject instance = Pop(true);
            if(instance == null) return null;
            return instance.GetOrAddComponent<T>();
        }
        public List<T> Pop<T>(int count) where T : Component {
            List<T> list = new List<T>();
            for(int i = 0; i < count; ++i) {
                list.Add(Pop<T>());
            }
            return list;
        }
        //清理控制
        public void StartCull(uint cullAbove, float cullDelay) {
            // Stops any earlier schedule so that only one Cull runs.
            StopCull();

            // A zero or negative delay means no cull coroutine, so Push itself keeps the limit.
            if(cullDelay > 0f) {
                m_cullCoroutine = CoroutineManager.Instance.WaitTimeRunAction(Cull, cullDelay, cullDelay);
            } else {
                m_cullCoroutine = null;
            }

            // With StartCull(10, 5), Push keeps every copy and Cull later trims the list; with a
            // delay of 0, Push keeps at most 10.
            m_cullAbove = cullAbove;
        }
        public void StopCull() {
            if(m_cullCoroutine != null) {
                if(CoroutineManager.Exist()) {
                    CoroutineManager.Instance.StopCoroutine(m_cullCoroutine);
                }
                m_cullCoroutine = null;
            }
        }
        private void Cull() {
            // Removes from the end, so the newest idle copies go first: 14 idle with a limit of 10
            // destroys indexes 13 down to 10.
            for(int i = m_instanceList.Count - 1; i >= m_cullAbove; --i) {
                Destroy(m_instanceList[i]);
                m_instanceList.RemoveAt(i);
            }
        }
        //实例化
        private GameObject Instantiate() {
            if(m_prefab == null) return null;
            GameObject go = Object.Instantiate(m_prefab);
            go.name = m_defaultName;
            go.transform.ResetTransform();
            return go;
        }
    }
}
