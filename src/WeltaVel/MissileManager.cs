/*
 * Launches pooled missile models and returns them to MissilePoolFactory's pool. Each Fire method
 * puts the pooled GameObject on the missile layer and parents it under one shared root with the
 * given local pose. It then fetches or adds the matching missile component and hands it the target
 * and flight settings. Only after all that is the object activated.
 */
using UnityEngine;


namespace WeltaVel
{
    public class MissileManager : Singleton<MissileManager>
    {
        /// <summary>
        /// 发射子弹(到玩家)
        /// </summary>
        /// <param name="_atk">子弹发射主体</param>
        /// <param name="_tar">子弹目标</param>
        /// <param name="_startPos">子弹生成位置</param>
        /// <param name="_startDir">子弹生成方向</param>
        /// <param name="_slerp">子弹每帧方向变化</param>
        /// <param name="_scale">子弹大小</param>
        /// <param name="_speed">子弹速度</param>
        /// <param name="_lifeTime">子弹回收时间</param>
        /// <param name="_waitDes">子弹回收延时</param>
        public void Fire_MissileToSB(PoolModel _pm, DamageItem _dmg, StateBehaviour _atk, StateBehaviour _tar, Vector3 _startPos, Quaternion _startDir, Vector3 _startScale, float _slerp, float _scale, float _speed, float _lifeTime, float _waitDes)
        {
            if (_pm != null && _pm.ModelGO != null)
            {
                // Passing false means only the root object gets the missile layer; children keep
                // their existing layers.
                _pm.ModelGO.SetLayer(Constant.Layer.MissileLayerId, false);

                // The pose is applied in TransParent's local space. As created, that root sits at
                // the world origin with no parent, so the local values equal world values.
                _pm.ModelGO.SetParent(TransParent, _startPos, _startDir, _startScale);

                MissileToSB toSB = _pm.ModelGO.GetOrAddComponent<MissileToSB>();
                toSB.SetTarget(_tar);
                toSB.Fire(_pm, _dmg, _atk, _slerp, _scale, _speed, _lifeTime, _waitDes);

                // Activation comes last so the component already has its target and settings when
                // the object's enable callbacks run.
                _pm.ModelGO.SetActive(true);
            }
        }

        /// <summary>
        /// 发射子弹(到飞向方向)
        /// </summary>
        /// <param name="_atk">子弹发射主体</param>
        /// <param name="_pos">子弹飞向位置</param>
        /// <param name="_startPos">子弹生成位置</param>
        /// <param name="_startDir">子弹生成方向</param>
        /// <param name="_slerp">子弹每帧方向变化</param>
        /// <param name="_scale">子弹大小</param>
        /// <param name="_speed">子弹速度</param>
        /// <param name="_lifeTime">子弹回收时间</param>
        /// <param name="_waitDes">子弹回收延时</param>
        public void Fire_MissileToDir(PoolModel _pm, DamageItem _dmg, StateBehaviour _atk, Vector3 _pos, Vector3 _startPos, Quaternion _startDir, Vector3 _startScale, float _slerp, float _scale, float _speed, float _lifeTime, float _waitDes)
        {
            if (_pm != null && _pm.ModelGO != null)
            {
                _pm.ModelGO.SetLayer(Constant.Layer.MissileLayerId, false);

                _pm.ModelGO.SetParent(TransParent, _startPos, _startDir, _startScale);

                MissileToDir toDir = _pm.ModelGO.GetOrAddComponent<MissileToDir>();
                toDir.SetTarget(_pos);
                toDir.Fire(_pm, _dmg, _atk, _slerp, _scale, _speed, _lifeTime, _waitDes);

                _pm.ModelGO.SetActive(true);
            }
        }

        public void PushEffect(PoolModel _pm)
        {
            // Sends the model back to the missile pool instead of destroying it.
            PoolFactory<MissilePoolFactory>.Instance.Push(_pm);
        }

        Transform _transParent;
        public Transform TransParent
        {
            get
            {
                // Unity's overloaded == also reports a destroyed Transform as null, so the root is
                // rebuilt on demand if it was destroyed, for example by a scene unload.
                if (_transParent == null)
                {
                    _transParent = new GameObject("MissileManager").transform;
                }
                return _transParent;
            }
        }
    }

}
