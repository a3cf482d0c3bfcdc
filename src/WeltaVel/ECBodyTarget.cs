/*
 * Holds data only: the body part, following, offset position and rotation, facing and
 * radius-scaling flags for attaching an effect.
 */
using UnityEngine;

namespace WeltaVel
{
    /// <summary>
    /// 特效挂在目标身上的方式，由 EffectManager.Bind_InBody 读取
    /// </summary>
    public class ECBodyTarget : MonoBehaviour
    {
        public PartBody.Parts bodyPart = PartBody.Parts.EBottom;
        public bool isBindPos;          //绑定在身体上跟随
        public Vector3 offsetPos;
        public bool isFaceToAtker;      //面朝攻击者
        public Vector3 offsetRota;
        public bool isBindRadius;       //按碰撞直径缩放
    }
}
