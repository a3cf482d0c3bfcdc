/*
 * Launches fabao projectiles at a unit or toward a point. Each method looks up the missile row by
 * ID, asks the missile pool for the row's model asynchronously and, once a usable model arrives,
 * starts the flight with the row's slerp time, scale, speed, lifetime and hit wait. Sword shots
 * hand the model to MissileManager. Gourd and bell shots set up the model here, attach MisHuluToSB
 * or MisZhongToSB, and then activate it.
 */
using WeltaVel;
using UnityEngine;

namespace GameMain
{
    public class FabaoMissile : Singleton<FabaoMissile>
    {
        /// <summary>
        /// 飞剑射向单位
        /// </summary>
        public void Fire_JianToSB(int _missileID, DamageItem _dmg, StateBehaviour _atk, StateBehaviour _tar, Vector3 _startPos, Quaternion _startDir)
        {
            // Without an attacker or a target nothing is fetched from the pool.
            if (_atk == null || _tar == null)
                return;

            DTMissile.Info tab = Singleton<DTMissile>.Instance.debugGet(_missileID);
            // The pool key is the model ID as a string. The callback may run later, so it uses the
            // start position and rotation captured at call time.
            PoolFactory<MissilePoolFactory>.Instance.PopAsync(tab.ModelID.ToString(), (_pm) =>
            {
                // A null model or a model without a GameObject drops the shot silently.
                if (_pm != null && _pm.ModelGO != null)
                {
                    Singleton<MissileManager>.Instance.Fire_MissileToSB(_pm, _dmg, _atk, _tar, _startPos, _startDir, Vector3.one, tab.SlerpTime, tab.Scale, tab.MoveSpeed, tab.LifeTime, tab.HitWaitTime);
                }
            });
        }

        /// <summary>
        /// 飞剑射向方向
        /// </summary>
        public void Fire_JianToDir(int _missileID, DamageItem _dmg, StateBehaviour _atk, Vector3 _pos, Vector3 _startPos, Quaternion _startDir)
        {
            // A point target cannot be missing, so only the attacker is checked.
            if (_atk == null)
                return;


            DTMissile.Info tab = Singleton<DTMissile>.Instance.debugGet(_missileID);
            PoolFactory<MissilePoolFactory>.Instance.PopAsync(tab.ModelID.ToString(), (_pm) =>
            {
                if (_pm != null && _pm.ModelGO != null)
                {
                    Singleton<MissileManager>.Instance.Fire_MissileToDir(_pm, _dmg, _atk, _pos, _startPos, _startDir, Vector3.one, tab.SlerpTime, tab.Scale, tab.MoveSpeed, tab.LifeTime, tab.HitWaitTime);
                }
            });
        }

        /// <summary>
        /// 飞剑剑圈
        /// </summary>
        public void Fire_JianQuan(int _missileID, DamageItem _dmg, StateBehaviour _atk)
        {

        }

        /// <summary>
        /// 葫芦射向单位
        /// </summary>
        public void Fire_HuluToSB(int _missileID, DamageItem _dmg, StateBehaviour _atk, StateBehaviour _tar, Vector3 _startPos, Quaternion _startDir)
        {
            if (_atk == null || _tar == null)
                return;

            DTMissile.Info tab = Singleton<DTMissile>.Instance.debugGet(_missileID);
            PoolFactory<MissilePoolFactory>.Instance.PopAsync(tab.ModelID.ToString(), (_pm) =>
            {
                if (_pm != null && _pm.ModelGO != null)
                {
                    // The missile layer and the MissileManager parent are set before the component
                    // is configured.
                    _pm.ModelGO.SetLayer(Constant.Layer.MissileLayerId, false);
                    _pm.ModelGO.SetParent(Singleton<MissileManager>.Instance.TransParent, _startPos, _startDir, Vector3.one);
                    //加导弹脚本
                    MisHuluToSB missile = _pm.ModelGO.GetOrAddComponent<MisHuluToSB>();
                    // SetTarget comes before Fire, so the flight starts with a target already set.
                    missile.SetTarget(_tar);
                    missile.Fire(_pm, _dmg, _atk, tab.SlerpTime, tab.Scale, tab.MoveSpeed, tab.LifeTime, tab.HitWaitTime);

                    // Activating last means the object's scripts do not run until the target and
                    // flight values are in place.
                    _pm.ModelGO.SetActive(true);
                }
            });
        }

        /// <summary>
        /// 钟射向目标
        /// </summary>
        public void Fire_ZhongToSB(int _missileID, DamageItem _dmg, StateBehaviour _atk, StateBehaviour _tar, Vector3 _startPos, Quaternion _startDir)
        {
            if (_atk == null || _tar == null)
                return;

            DTMissile.Info tab = Singleton<DTMissile>.Instance.debugGet(_missileID);
            PoolFactory<MissilePoolFactory>.Instance.PopAsync(tab.ModelID.ToString(), (_pm) =>
            {
                if (_pm != null && _pm.ModelGO != null)
                {
                    _pm.ModelGO.SetLayer(Constant.Layer.MissileLayerId, false);
                    _pm.ModelGO.SetParent(Singleton<MissileManager>.Instance.TransParent, _startPos, _startDir, Vector3.one);
                    //加导弹脚本
                    MisZhongToSB missile = _pm.ModelGO.GetOrAddComponent<MisZhongToSB>();
                    missile.SetTarget(_tar);
                    missile.Fire(_pm, _dmg, _atk, tab.SlerpTime, tab.Scale, tab.MoveSpeed, tab.LifeTime, tab.HitWaitTime);

                    _pm.ModelGO.SetActive(true);
                }
            });
        }
    }
}
