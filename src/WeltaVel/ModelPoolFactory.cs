/*
 * Pool factory for model assets: paths come from Utility.Asset.GetModelAsset, and pool names carry
 * a Modle_ prefix, e.g. Modle_Pool for its parent.
 */
using UnityEngine;

namespace WeltaVel {
    public class ModelPoolFactory : PoolFactory<ModelPoolFactory> {
        protected override string GetFullPath(string _name) {
            return Utility.Asset.GetModelAsset(_name);
        }
        public override string GetPoolName(string _name) {
            return Utility.Text.Format("Modle_{0}", _name);
        }

    }
}
