/*
 * Pool factory for sprite assets: paths come from Utility.Asset.GetSpriteAsset, and pool names
 * carry a Sprite_ prefix, e.g. Sprite_Pool for its parent.
 */
using UnityEngine;

namespace WeltaVel {
    public class SpritePoolFactory : PoolFactory<SpritePoolFactory> {
        protected override string GetFullPath(string _name) {
            return Utility.Asset.GetSpriteAsset(_name);
        }
        public override string GetPoolName(string _name) {
            return Utility.Text.Format("Sprite_{0}", _name);
        }
    }
}
