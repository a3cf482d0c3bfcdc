/*
 * Pairs an instance taken from a pool with that pool's name, which PoolFactory.Push uses to return
 * it.
 */
using UnityEngine;

namespace WeltaVel {
    /// <summary>
    /// 从池子里复制出来的Model
    /// </summary>
    public class PoolModel {
        public string PoolName;
        public GameObject ModelGO;

        public PoolModel() { }
        public PoolModel(string _name , GameObject _go) {
            PoolName = _name;
            ModelGO  = _go;
        }
    }
}
