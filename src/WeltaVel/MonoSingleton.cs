/*
 * Gives each component type T one lazily found or created instance, kept in a static field that is
 * separate for each T. Instance first looks for an active T in the scene. Only when there is none
 * does it create a GameObject named after T and run OnInit, so a found instance never gets OnInit.
 */
using UnityEngine;

namespace WeltaVel {
    /// <summary>
    /// 继承MonoBehaviour的单例类
    /// </summary>
    public abstract class MonoSingleton<T> : MonoBehaviour, ISingleton where T : MonoBehaviour {
        protected static T s_instance;
        public static T Instance {
            get {
                CreateSingleton();
                return s_instance;
            }
        }
        private static void CreateSingleton() {
            if(s_instance == null) {
                s_instance = FindObjectOfType(typeof(T)) as T;
                if(s_instance == null) {
                    string _name = typeof(T).Name;
                    if(_name.Contains(".")) _name = _name.Substring(_name.LastIndexOf('.'));
                    s_instance = new GameObject(_name).AddComponent<T>();
                    (s_instance as ISingleton).OnInit();
                }
            }
        }
        public static bool Exist() {
            return s_instance != null;
        }
        public static void Dispose() {
            if(s_instance != null) {
                (s_instance as ISingleton).OnRelease();
                // Immediate destruction lets a later Instance call in the same frame build a new
                // object instead of finding this one.
                DestroyImmediate(s_instance.gameObject);
                s_instance = null;
            }
        }

        public virtual void OnInit() {    //初始化
            // DontDestroyOnLoad works only on root objects, so a singleton placed under a parent
            // goes away with its scene.
            if (transform.parent == null)
                DontDestroyOnLoad(gameObject);
        }
        public virtual void OnRelease() { }//清除

    }
}
