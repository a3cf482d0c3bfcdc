/*
 * Names effect pools and resolves their asset paths for the generic pool. Effect ID 12 uses pool
 * "Effect_12" and the path from GetEffectAsset("12").
 */
using UnityEngine;

namespace WeltaVel
{
    public class EffectPoolFactory : PoolFactory<EffectPoolFactory>
    {
        protected override string GetFullPath(string _name)
        {
            return Utility.Asset.GetEffectAsset(_name);
        }

        public override string GetPoolName(string _name)
        {
            return Utility.Text.Format("Effect_{0}", _name);
        }
    }
}
