/*
 * Pool factory for missiles: it turns a name into the missile asset path and into a pool name
 * prefixed with "Missile_".
 */
using UnityEngine;
using Object = UnityEngine.Object;

namespace WeltaVel
{
    public class MissilePoolFactory : PoolFactory<MissilePoolFactory>
    {
        protected override string GetFullPath(string _name)
        {
            return Utility.Asset.GetMissileAsset(_name);
        }
        public override string GetPoolName(string _name)
        {
            return Utility.Text.Format("Missile_{0}", _name);
        }
    }
}
