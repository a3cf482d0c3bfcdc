/*
 * Keeps the owner's physics collider on its own object, together with the height and radius that
 * other parts use for placement. Init parents the object to SB, puts it on the ray layer and
 * builds a default capsule. PartBody later passes in each loaded body's collider, which is copied
 * onto this object with its size multiplied by Zoom, because this object is not scaled. SetTrigger
 * turns the collider into a trigger whose enter events go to a single callback.
 */
using System;
using UnityEngine;
namespace WeltaVel
{
    /// <summary>
    /// 模型碰撞
    /// </summary>
    public class PartColdr : MonoBehaviour
    {
        private StateBehaviour SB;

        /// <summary>
        /// Unscaled sizes read by GetHight, GetRadius and GetDiameter; SetCollider overwrites them
        /// from the model or from CCS.
        /// </summary>
        private float ModelHight = 1.8f;
        private float ModelRadius = 0.5f;

        private Collider mCollider;

        /// <summary>
        /// Pass true for nodes under the Zoom-scaled body part and false for world units. Example:
        /// height 1.8 with Zoom 2 gives 1.8 or 3.6.
        /// </summary>
        public float GetHight(bool _isBodyChild)
        {
            return ModelHight * (_isBodyChild ? 1 : SB.CCS.Zoom);
        }

        public float GetRadius(bool _isBodyChild)
        {
            return ModelRadius * (_isBodyChild ? 1 : SB.CCS.Zoom);
        }

        public float GetDiameter(bool _isBodyChild)
        {
            return ModelRadius * 2 * (_isBodyChild ? 1 : SB.CCS.Zoom);
        }

        /// <summary>
        /// 碰撞器触发检测
        /// </summary>
        private Action<Collider> TriggerEnterCBK;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="_sb"></param>
        public void Init(StateBehaviour _sb)
        {
            SB = _sb;
            transform.SetParent(SB.transform, 0);
            transform.SetLayer(Constant.Layer.RaySBLayerId);

            //没指定碰撞器就弄个代理的
            SetCollider(null);
        }

        /// <summary>
        /// 设置碰撞器
        /// </summary>
        /// <param name="_cld"></param>
        public void SetCollider(Collider _cld)
        {
            // The trigger flag of the replaced collider is carried over, so a collider set up by
            // SetTrigger stays a trigger after a body change.
            bool isTrigger = false;

            //先销毁之前的碰撞器
            if (mCollider != null)
            {
                isTrigger = mCollider.isTrigger;
                UnityEngine.Object.Destroy(mCollider);
                mCollider = null;
            }

            //创建物理碰撞
            if (!(_cld is CapsuleCollider) && !(_cld is BoxCollider))
            {
                // The default capsule is upright (direction 1 is the Y axis), with its base at the
                // object's origin, and keeps the last recorded height, which is 1.8 before any
                // model. Example: Zoom 2 gives radius CCS.Radius × 2, height 3.6 and centre y 1.8.
                ModelRadius = SB.CCS.Radius;
                //创建新的物理碰撞
                CapsuleCollider _newCldr = gameObject.AddComponent<CapsuleCollider>();
                _newCldr.radius = ModelRadius * SB.CCS.Zoom;
                _newCldr.height = ModelHight * SB.CCS.Zoom;
                // The center is multiplied by Zoom, like height and radius.
                _newCldr.center = new Vector3(0, ModelHight * 0.5f * SB.CCS.Zoom, 0);
                _newCldr.direction = 1;
                mCollider = _newCldr;
            }
            else
            {
                if (_cld is CapsuleCollider)
                {
                    CapsuleCollider _oldCldr = _cld as CapsuleCollider;

                    //记录参数
                    ModelRadius = SB.CCS.Radius;
                    ModelHight = _oldCldr.height;
                    // For a capsule along Z, the recorded height is taken from its radius instead
                    // of its length.
                    if (_oldCldr.direction == 2)
                    {
                        ModelHight = _oldCldr.radius;
                    }

                    //创建新的物理碰撞
                    CapsuleCollider _newCldr = gameObject.AddComponent<CapsuleCollider>();
                    _newCldr.radius = _oldCldr.radius * SB.CCS.Zoom;
                    _newCldr.height = _oldCldr.height * SB.CCS.Zoom;
                    _newCldr.center = _oldCldr.center * SB.CCS.Zoom;
                    _newCldr.direction = _oldCldr.direction;

                    //移除旧的物理碰撞
                    UnityEngine.Object.Destroy(_oldCldr);

                    mCollider = _newCldr;
                }
                else if (_cld is BoxCollider)
                {
                    BoxCollider _oldCldr = _cld as BoxCollider;

                    //记录参数
                    ModelRadius = SB.CCS.Radius;
                    ModelHight = _oldCldr.size.y;

                    //创建新的物理碰撞
                    BoxCollider _newCldr = gameObject.AddComponent<BoxCollider>();
                    _newCldr.size = _oldCldr.size * SB.CCS.Zoom;
                    _newCldr.center = _oldCldr.center * SB.CCS.Zoom;

                    //移除旧的物理碰撞
                    UnityEngine.Object.Destroy(_oldCldr);

                    mCollider = _newCldr;
                }
            }

            // A collider that is neither a capsule nor a box gets the default capsule above.
            mCollider.isTrigger = isTrigger;

            //是否显示碰撞
            SetShowCollider(SB.IsCanSelect());
        }

        /// <summary>
        /// SetCollider calls this with SB.IsCanSelect(), so the collider is enabled only while the
        /// owner reports that it can be selected.
        /// </summary>
        private void SetShowCollider(bool _show)
        {
            if (mCollider != null)
            {
                mCollider.enabled = _show;
            }
        }

        /// <summary>
        /// Moves the object from the ray layer to SB's layer, makes the current collider a trigger
        /// and stores the callback, replacing any earlier one; Init must have run so that a
        /// collider exists.
        /// </summary>
        public void SetTrigger(Action<Collider> _enter)
        {
            transform.SetLayer(SB.gameObject.layer);

            mCollider.isTrigger = true;

            TriggerEnterCBK = _enter;
        }

        private void OnTriggerEnter(Collider other)
        {
            TriggerEnterCBK?.Invoke(other);
        }
    }
}
