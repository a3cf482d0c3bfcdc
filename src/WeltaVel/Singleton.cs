/*
 * Generic lazy singleton for plain classes: Instance builds T with new T() on first use and calls
 * OnInit, and Dispose calls OnRelease and clears the field so the next access builds a new object.
 */
namespace WeltaVel {
    /// <summary>
    /// 底层单例基类
    /// </summary>
    public abstract class Singleton<T> : ISingleton where T : class, new() {
        protected static T s_instance;
        public static T Instance {
            get {
                CreateSingleton();
                return s_instance;
            }
        }
        private static void CreateSingleton() {
            if(s_instance == null) {
                // Assigned before OnInit runs, so OnInit code that reads Instance gets this
                // object.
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

        public virtual void OnInit() { }    //初始化
        public virtual void OnRelease() { } //清除
    }
}
