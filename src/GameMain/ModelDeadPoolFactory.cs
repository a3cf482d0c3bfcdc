/*
 * Supplies the pool base with the asset path, the pool name and the cull settings for the models
 * shown when a monster dies and disappears.
 */
using WeltaVel;
using UnityEngine;

namespace GameMain
{
    /// <summary>
    /// 怪物死亡消失对象池创建工厂
    /// </summary>
    public class ModelDeadPoolFactory : PoolFactory<ModelDeadPoolFactory>
    {
        protected override string GetFullPath(string _name)
        {
            return Utility.Asset.GetModelDeadAsset(_name);
        }

        public override string GetPoolName(string _name)
        {
            // For _name "Boss" this returns "ModleDead_Boss", with the prefix spelled exactly as
            // written.
            return Utility.Text.Format("ModleDead_{0}", _name);
        }


        protected override void PoolStartCull(PoolPrefab _pool)
        {
            _pool.StartCull(1, 0f);
        }
    }
}
