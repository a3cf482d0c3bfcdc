/*
 * Spawns pooled visual effects by numeric ID and decides where each one sits, how it ends and how
 * fast it plays. Each Play method pops an effect asynchronously from EffectPoolFactory. In the
 * callback it places the effect, either under the lazily created TransParent root or on a target's
 * body part through Bind_InBody. It then gives removal to an ECDestory timer or to the caller's
 * _onPlay callback. Play_Warning also rescales animators and particle delays through AddSpeed, and
 * PushEffect returns an effect to the same pool.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WeltaVel
{
    public class EffectManager : Singleton<EffectManager>
    {
        private Transform _transParent;

        #region Play
        /// <summary>
        /// Skipped entirely when the attacker is null or hides its model. Removal is chosen in this
        /// order: an ECDestory on the prefab, else _onPlay, else an error is logged and a
        /// one-second ECDestory is added.
        /// </summary>
        public void Play_InBody(int _effectID, StateBehaviour _atk, StateBehaviour _tar, float _speed, System.Action<PoolModel> _onPlay)
        {
            if (_atk != null && _atk.Body.IsShowModel())
            {
                PoolFactory<EffectPoolFactory>.Instance.PopAsync(_effectID.ToString(), (_pm) =>
                {
                    if (_pm != null && _pm.ModelGO != null)
                    {
                        // Binding comes before SetActive so the effect appears at its final pose.
                        // If _tar is gone by the time loading ends, Bind_InBody logs an error and
                        // leaves the transform as it was, and the effect still activates.
                        Bind_InBody(_pm.ModelGO, TransParent, _atk, _tar, true);

                        var t_ec = _pm.ModelGO.GetComponent<ECDestory>();
                        if (t_ec != null)
                            t_ec.TimeStart(_pm, _speed);
                        else if (_onPlay != null)
                            _onPlay(_pm);
                        else
                        {
                            UnityEngine.Debug.LogError("特效[" + _effectID + "]不明确的删除时间");

                            t_ec = _pm.ModelGO.AddComponent<ECDestory>();
                            t_ec.DestoryTime = 1f;
                            t_ec.TimeStart(_pm, _speed);
                        }

                        _pm.ModelGO.SetActive(true);
                    }
                }, false);
            }
        }

        /// <summary>
        /// _atk is read only when the prefab's ECBodyTarget has isBindRadius set.
        /// </summary>
        public void Play_InWorld(int _effectID, StateBehaviour _atk, float _speed, Vector3 _postion, Quaternion _rotate, System.Action<PoolModel> _onPlay)
        {
            PoolFactory<EffectPoolFactory>.Instance.PopAsync(_effectID.ToString(), (_pm) =>
            {
                if (_pm != null && _pm.ModelGO != null)
                {
                    var t_ec = _pm.ModelGO.GetComponent<ECBodyTarget>();
                    float radiusScale = 1f;
                    // For example, a collider diameter of 2 gives the effect scale (2, 2, 2).
                    if (t_ec != null && t_ec.isBindRadius)
                        radiusScale = _atk.Coldr.GetDiameter(true);

                    // The 0.01 lift keeps a ground-level effect from being clipped, as in
                    // Bind_InBody.
                    _pm.ModelGO.SetParent(TransParent, _postion + Vector3.up * 0.01f, _rotate, Vector3.one * radiusScale);

                    var t_ec_end = _pm.ModelGO.GetComponent<ECDestory>();
                    if (t_ec_end != null)
                        t_ec_end.TimeStart(_pm, _speed);
                    else
                        _onPlay(_pm);

                    _pm.ModelGO.SetActive(true);
                }
            }, false);
        }

        /// <summary>
        /// Local scale stretches X by _breadth and Z by _extent, and Y stays 1. For example,
        /// breadth 3 and extent 5 give (3, 1, 5).
        /// </summary>
        public void Play_Warning(int _effectID, float _breadth, float _extent, float _endTime, StateBehaviour _atk, float _speed, Vector3 _postion, Quaternion _rotate, System.Action<PoolModel> _onPlay)
        {
            if (_atk != null && _atk.Body.IsShowModel())
            {
                PoolFactory<EffectPoolFactory>.Instance.PopAsync(_effectID.ToString(), (_pm) =>
                {
                    if (_pm != null && _pm.ModelGO != null)
                    {
                        _pm.ModelGO.transform.parent = TransParent;
                        _pm.ModelGO.transform.position = _postion;
                        _pm.ModelGO.transform.rotation = _rotate;
                        _pm.ModelGO.transform.localScale = new Vector3(_breadth, 1f, _extent);

                        // Takes the attacker's layer so it renders and culls with that character; an
                        // attacker gone while loading leaves the layer as it is.
                        if (_atk != null)
                            _pm.ModelGO.SetLayer(_atk.gameObject.layer, true);
                        _pm.ModelGO.SetActive(true);

                        // Every warning gets an ECDestory, but it is started only when _endTime is
                        // positive. Otherwise _onPlay owns removal.
                        var t_ec = _pm.ModelGO.GetOrAddComponent<ECDestory>();
                        if (_endTime > 0f)
                        {
                            t_ec.DestoryTime = _endTime;
                            t_ec.TimeStart(_pm, _speed);
                            // TimeStart has already taken the original speed; only AddSpeed sees
                            // _speed / _endTime. For example, _endTime 2 and _speed 1 give 0.5.
                            _speed = 1f / _endTime * _speed;//设置_speed再传到AddSpeed函数里面
                        }
                        else
                            _onPlay(_pm);

                        AddSpeed(_pm.ModelGO, _speed);
                    }
                }, false);
            }
        }
        #endregion

        public void PushEffect(PoolModel _pm)
        {
            PoolFactory<EffectPoolFactory>.Instance.Push(_pm);
        }

        #region bind
        /// <summary>
        /// Without an ECBodyTarget, the defaults are the bottom body part, no offset, world
        /// placement and unit scale. Nothing is moved if _tar has no transform for that part.
        /// </summary>
        public void Bind_InBody(GameObject effectGO, Transform _worldTrans, StateBehaviour _atk, StateBehaviour _tar, bool addBodyPartOffset = true)
        {
            PartBody.Parts t_part = PartBody.Parts.EBottom;
            bool t_isBindPos = false, t_isFaceToAtker = false, t_isBindRadius = false;
            Vector3 t_offsetPos = Vector3.zero, t_offsetRota = Vector3.zero;
            var t_ec = effectGO.GetComponent<ECBodyTarget>();
            if (t_ec != null)
            {
                t_part = t_ec.bodyPart;
                t_isBindPos = t_ec.isBindPos;
                t_offsetPos = t_ec.offsetPos;

                t_isFaceToAtker = t_ec.isFaceToAtker;
                t_offsetRota = t_ec.offsetRota;
                t_isBindRadius = t_ec.isBindRadius;
            }
            t_offsetPos += Vector3.up * 0.01f; // 给个偏移量0.01f,避免特效放在地面被裁剪掉

            if (_tar == null || !_tar.Body.IsShowModel())
            {
                UnityEngine.Debug.LogError(effectGO.name + "绑定时主角消失了！");
                return;
            }

            var t_ptrans = _tar.Body.GetBodyPartTrans(t_part);
            if (t_ptrans != null)
            {
                if (t_isBindPos)
                {//绑定在主角身体上，绑定父节点
                    // The effect is parented to the part so it follows it. Its scale is the
                    // target's collider diameter when isBindRadius is set.
                    effectGO.SetParent(t_ptrans, t_offsetPos, Quaternion.Euler(t_offsetRota), Vector3.one * (t_isBindRadius ? _tar.Coldr.GetDiameter(true) : 1f));
                }
                else
                {//绑定在世界坐标上，绑定位置和朝向
                    effectGO.SetParent(_worldTrans, 0);
                    if (t_isFaceToAtker && _atk != null)
                    {//面朝攻击者-特效位置
                        effectGO.transform.rotation = Quaternion.Euler(t_offsetRota + Utility.Math.Lookat_IgnoreHeight(_tar.Position, _atk.Position).eulerAngles);
                        // Moves the effect out from the part along the forward of the rotation
                        // just set, by the target's collider radius. For example, radius 0.5 puts
                        // it half a unit out.
                        effectGO.transform.position = t_ptrans.position + t_offsetPos + effectGO.transform.rotation * Vector3.forward * _tar.Coldr.GetRadius(true); //攻击者+方向*半径
                    }
                    else if (addBodyPartOffset)
                    {//特效位置
                        effectGO.transform.position = t_ptrans.position + t_offsetPos;
                        // Only the part's yaw is taken, so a tilted bone does not tip the effect.
                        effectGO.transform.rotation = Quaternion.Euler(t_offsetRota + new Vector3(0, t_ptrans.rotation.eulerAngles.y, 0));
                    }
                    else
                    {
                        // The effect sits at offsetPos inside _worldTrans and ignores where the
                        // part is.
                        effectGO.transform.localPosition = t_offsetPos;
                        effectGO.transform.localRotation = Quaternion.identity;
                    }
                    effectGO.transform.localScale = Vector3.one * (t_isBindRadius ? _tar.Coldr.GetDiameter(true) : 1f);
                }
                effectGO.SetLayer(_tar.gameObject.layer, true);
            }
        }
        #region 特效跟着场景一起加速
        /// <summary>
        /// Speed 1 is applied too, so an effect reused from the pool loses the speed of its last play.
        /// </summary>
        protected void AddSpeed(GameObject _Ef, float _speed)
        {
            // Zero or negative speed changes nothing.
            if (_speed > 0)
            {
                List<Animator> animatorList = new List<Animator>();
                Animator obj_anim = _Ef.GetComponent<Animator>();
                if (obj_anim != null)
                {
                    animatorList.Add(obj_anim);
                }

                //添加子节点Animator  
                Animator[] animatorArr = _Ef.GetComponentsInChildren<Animator>();
                for (int i = 0; i < animatorArr.Length; i++)
                {
                    animatorList.Add(animatorArr[i]);
                }

                for (int i = 0; i < animatorList.Count; i++)
                {
                    animatorList[i].speed = _speed;
                }

                ParticleSystem[] partSys_Array = _Ef.GetComponentsInChildren<ParticleSystem>();
                for (int i = 0; i < partSys_Array.Length + 1; i++)
                {
                    var partSys = i < partSys_Array.Length ? partSys_Array[i] : _Ef.GetComponent<ParticleSystem>();
                    if (partSys != null)
                    {
                        var mainMudue = partSys.main;
                        if (mainMudue.startDelayMultiplier != 0)
                        {
                            var t_ed = partSys.GetComponent<EC_ParticleDelayTime>();
                            // The first delay seen is stored once, and each later call divides
                            // that stored value, so speeds don't compound. A 0.6 delay becomes 0.3
                            // at speed 2 and returns to 0.6 at speed 1.
                            if (t_ed == null)
                            {
                                t_ed = partSys.gameObject.AddComponent<EC_ParticleDelayTime>();
                                t_ed.StartDelay = mainMudue.startDelayMultiplier;
                            }

                            // The system is stopped before the change and replayed only if
                            // playOnAwake is set, so the new delay counts from the replay.
                            partSys.Stop();
                            mainMudue.startDelayMultiplier = t_ed.StartDelay / _speed;
                            if (mainMudue.playOnAwake)
                                partSys.Play();
                        }
                    }
                }
            }
        }
        #endregion
        #endregion

        #region 属性
        /// <summary>
        /// Created on first use and again whenever Unity reports it destroyed. It is not marked
        /// DontDestroyOnLoad, so a scene load removes it and the effects under it.
        /// </summary>
        public Transform TransParent
        {
            get
            {
                if (_transParent == null)
                {
                    _transParent = new GameObject("EffectManager").transform;
                }
                return _transParent;
            }
        }
        #endregion
    }
}
