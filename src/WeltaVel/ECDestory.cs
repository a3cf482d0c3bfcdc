/*
 * TimeStart waits DestoryTime divided by speed through the coroutine manager, then pushes the
 * effect back; for example, 1 s at speed 2 returns it after 0.5 s.
 */
using UnityEngine;

namespace WeltaVel
{
    /// <summary>
    /// 特效定时回收：TimeStart 后经过 DestoryTime / 速度 秒，特效回到它的池
    /// </summary>
    public class ECDestory : MonoBehaviour
    {
        public float DestoryTime = 1f;

        public void TimeStart(PoolModel _pm, float _speed)
        {
            MonoSingleton<CoroutineManager>.Instance.WaitTimeDoAction(() =>
            {
                Singleton<EffectManager>.Instance.PushEffect(_pm);
            }, DestoryTime / _speed);
        }
    }
}
