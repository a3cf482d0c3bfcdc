/*
 * Holds one value, StartDelay, for other code to read.
 */
using UnityEngine;

namespace WeltaVel
{
    /// <summary>
    /// 记住粒子原始的启动延迟，加速时按它重新计算
    /// </summary>
    public class EC_ParticleDelayTime : MonoBehaviour
    {
        public float StartDelay;
    }
}
