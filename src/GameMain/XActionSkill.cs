/*
 * Plays one skill as an action. OnActionStart looks up the skill row and its show row, turns the
 * caster toward the target, and copies each timed list (animations, effects, missiles, warnings,
 * damage) into a working list. Each update adds deltaTime to showTime, and ShowUpdate fires every
 * item whose time has come. A cached nextTime per list, or -1 when nothing is pending, keeps the
 * per-frame check cheap. Pooled effects started along the way are collected through OnPlayEffect
 * and pushed back in OnActionClean.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using WeltaVel;
using Utility;

namespace GameMain
{
    public class XActionSkill : XActionBase
    {
        Vector3 fromPostion;
        float fromRotateY;
        List<StateBehaviour> toSBs;
        List<Vector3> toPostions;
        float toRotateY;

        DTSkill.Info tabSkill;
        DTSkillShow.Info tabShow;
        /// <summary>
        /// Seconds since the show started; every item's time is compared against it.
        /// </summary>
        float showTime;
        /// <summary>
        /// Each nextTime field holds the earliest time still pending in its working list, or -1
        /// when nothing is pending, so ShowUpdate only scans a list when something may be due.
        /// </summary>
        float nextTime_Anim;
        float nextTime_Effect;
        float nextTime_Missile;
        float nextTime_Warning;
        float nextTime_Dmg;

        /// <summary>
        /// Working copies of the table lists. Items are removed as they fire, which leaves the
        /// table rows' own lists unchanged.
        /// </summary>
        List<DTSkillShow.Info.AnimItem> tempList_Anim;
        List<DTSkillShow.Info.EffectItem> tempList_Effect;
        List<DTSkillShow.Info.MissileItem> tempList_Missile;
        List<DTSkillShow.Info.WarningItem> tempList_Warning;
        List<DTSkill.Info.EffectDmgItem> tempList_Dmg;

        /// <summary>
        /// Effects started by this action; OnActionClean returns them to the pool.
        /// </summary>
        List<PoolModel> listEndDestoryEffect = new List<PoolModel>();

        public XActionSkill(StateBehaviour _player) : base(_player) { }

        public override string Name()
        {
            return "skill";
        }

        public override bool IsZhongduan()
        {
            return false;
        }

        /// <summary>
        /// pars must hold, in order: skill id (int), start position (Vector3), start yaw (float),
        /// target entities, target positions and target yaw (float). Unboxing any other type throws
        /// InvalidCastException.
        /// </summary>
        protected override void OnActionStart(params object[] pars)
        {
            base.OnActionStart(pars);
            tabSkill = Singleton<DTSkill>.Instance.debugGet((int)pars[0]);
            // A missing row ends the action before any of the fields below is set.
            if (tabSkill == null)
            {
                Log.Error("技能表没有" + (int)pars[0]);
                ActionFinish();
                return;
            }
            tabShow = Singleton<DTSkillShow>.Instance.debugGet(tabSkill.ShowID);
            if (tabShow == null)
            {
                Log.Error("技能表现表没有" + tabSkill.ShowID);
                ActionFinish();
                return;
            }

            fromPostion = (Vector3)pars[1];
            fromRotateY = (float)pars[2];
            toSBs = (List<StateBehaviour>)pars[3];
            toPostions = (List<Vector3>)pars[4];
            toRotateY = (float)pars[5];

            // SB and SBPostion face the first element, so those lists must not be empty; target
            // types without a case keep the current facing.
            switch (tabSkill.TargetType)
            {
                case DTSkill.Info.TargetTypes.SB:
                    SB.SetFacetoPostion(toSBs[0].Position);
                    break;
                case DTSkill.Info.TargetTypes.SBPostion:
                    SB.SetFacetoPostion(toPostions[0]);
                    break;
                case DTSkill.Info.TargetTypes.Rotate:
                    SB.SetRotateToY(toRotateY);
                    break;
            }
            // Reset before ShowStart. Items at time 0 first fire on the first update, not here,
            // because ShowUpdate runs only from OnActionUpdate.
            showTime = 0;
            ShowStart();
        }
        
        protected override void OnActionUpdate()
        {
            base.OnActionUpdate();
            // Advanced before ShowUpdate, so each frame's items are judged against the time at the
            // end of that frame.
            showTime += Time.deltaTime;
            ShowUpdate();
        }

        protected override void OnActionClean()
        {
            base.OnActionClean();
            //销毁持续性特效
            foreach (PoolModel pm in listEndDestoryEffect)
            {
                Singleton<EffectManager>.Instance.PushEffect(pm);
            }
            // Cleared so a later run of this action does not push the same effects again.
            listEndDestoryEffect.Clear();
        }

        /// <summary>
        /// 技能展开
        /// </summary>
        void ShowStart()
        {
            // Each list's working copy is filled and its nextTime set to the smallest time.
            // nextTime is not reset first, so a value left from an earlier run, or the default 0,
            // can only make the first check come early; the GetNext scan then recomputes it.
            if (tabShow.listAnim != null&& tabShow.listAnim.Count>0)
            {
                tempList_Anim = new List<DTSkillShow.Info.AnimItem>();
                foreach (DTSkillShow.Info.AnimItem anim in tabShow.listAnim)
                {
                    tempList_Anim.Add(anim);
                    if(nextTime_Anim < 0 || anim.Time < nextTime_Anim)
                    {
                        nextTime_Anim = anim.Time;
                    }
                }
            }
            else
            {
                // A working list left from an earlier run stays as it is; -1 keeps it from being
                // read.
                nextTime_Anim = -1;
            }

            if (tabShow.listEffect != null && tabShow.listEffect.Count > 0)
            {
                tempList_Effect = new List<DTSkillShow.Info.EffectItem>();
                foreach (DTSkillShow.Info.EffectItem item in tabShow.listEffect)
                {
                    tempList_Effect.Add(item);
                    if (nextTime_Effect < 0 || item.Time < nextTime_Effect)
                    {
                        nextTime_Effect = item.Time;
                    }
                }
            }
            else
            {
                nextTime_Effect = -1;
            }

            if (tabShow.listMissile != null && tabShow.listMissile.Count > 0)
            {
                tempList_Missile = new List<DTSkillShow.Info.MissileItem>();
                foreach (DTSkillShow.Info.MissileItem item in tabShow.listMissile)
                {
                    tempList_Missile.Add(item);
                    if (nextTime_Missile < 0 || item.Time < nextTime_Missile)
                    {
                        nextTime_Missile = item.Time;
                    }
                }
            }
            else
            {
                nextTime_Missile = -1;
            }

            if (tabShow.listWarning != null && tabShow.listWarning.Count > 0)
            {
                tempList_Warning = new List<DTSkillShow.Info.WarningItem>();
                foreach (DTSkillShow.Info.WarningItem item in tabShow.listWarning)
                {
                    tempList_Warning.Add(item);
                    // Warnings are scheduled by ShowTime rather than Time.
                    if (nextTime_Warning < 0 || item.ShowTime < nextTime_Warning)
                    {
                        nextTime_Warning = item.ShowTime;
                    }
                }
            }
            else
            {
                nextTime_Warning = -1;
            }

            // Damage entries come from the skill row, not the show row.
            if (tabSkill.listEffectDmg != null && tabSkill.listEffectDmg.Count > 0)
            {
                tempList_Dmg = new List<DTSkill.Info.EffectDmgItem>();
                foreach (DTSkill.Info.EffectDmgItem item in tabSkill.listEffectDmg)
                {
                    tempList_Dmg.Add(item);
                    if (nextTime_Dmg < 0 || item.Time < nextTime_Dmg)
                    {
                        nextTime_Dmg = item.Time;
                    }
                }
            }
            else
            {
                nextTime_Dmg = -1;
            }
        }

        /// <summary>
        /// 技能表现更新
        /// </summary>
        void ShowUpdate()
        {
            // Stops all work once the action has ended, for example after OnActionStart failed a
            // lookup.
            if (isFinish)
            {
                return;
            }
            // All firing depends on the caster's model being shown. While it is hidden, items are
            // not consumed, so overdue ones fire together once it shows, unless EndTime passes
            // first. The end check below runs either way.
            if (SB.Body.IsShowModel())
            {
                //动作表现
                if (nextTime_Anim >= 0 && nextTime_Anim <= showTime)
                {
                    DTSkillShow.Info.AnimItem nowItem;
                    // Plays at priority Level3 with the item's speed; at most one animation plays
                    // per scan.
                    if (GetNextAnimItem(showTime, out nowItem))
                    {
                        SB.Anim.Play((int)BaseAnimator.PriorityLevel.Level3, nowItem.AnimID, nowItem.Speed);
                    }
                }
                //特效表现
                if (nextTime_Effect >= 0 && nextTime_Effect <= showTime)
                {
                    List<DTSkillShow.Info.EffectItem> nowItemList;
                    if (GetNextEffectItems(showTime, out nowItemList))
                    {
                        // Every effect passes OnPlayEffect as its callback, which adds the
                        // PoolModel it receives to listEndDestoryEffect.
                        foreach (DTSkillShow.Info.EffectItem item in nowItemList)
                        {
                            // With isTerget the effect is placed by target type; otherwise it
                            // plays on the caster.
                            if (item.isTerget)
                            {
                                switch (tabSkill.TargetType)
                                {
                                    case DTSkill.Info.TargetTypes.Self:
                                        Singleton<EffectManager>.Instance.Play_InBody(item.EffectID, SB, SB, 1, OnPlayEffect);
                                        break;
                                    case DTSkill.Info.TargetTypes.SB:
                                        for (int i = 0; i < toSBs.Count; i++)
                                        {
                                            Singleton<EffectManager>.Instance.Play_InBody(item.EffectID, SB, toSBs[i], 1, OnPlayEffect);
                                        }
                                        break;
                                    case DTSkill.Info.TargetTypes.SelfPostion:
                                    // Position-based types play in the world at each target
                                    // position, with the caster's rotation.
                                    case DTSkill.Info.TargetTypes.SBPostion:
                                    case DTSkill.Info.TargetTypes.Rotate:
                                        for (int i = 0; i < toPostions.Count; i++)
                                        {
                                            Singleton<EffectManager>.Instance.Play_InWorld(item.EffectID, SB, 1, toPostions[i], SB.Rotation, OnPlayEffect);
                                        }
                                        break;
                                }
                            }
                            else
                            {
                                Singleton<EffectManager>.Instance.Play_InBody(item.EffectID, SB, SB, 1, OnPlayEffect);
                            }
                        }
                    }
                }
                //远程攻击表现
                if (nextTime_Missile >= 0 && nextTime_Missile <= showTime)
                {
                    List<DTSkillShow.Info.MissileItem> nowItemList;
                    if (GetNextMissileItems(showTime, out nowItemList))
                    {
                        foreach (DTSkillShow.Info.MissileItem missile in nowItemList)
                        {
                            // One DamageItem per missile item, shared by every missile that item
                            // launches. Its type comes from MissileDmg and its power from the
                            // skill's Atk.
                            DamageItem di = Singleton<DamageManager>.Instance.DamagaCreate(SB,tabSkill.MissileDmg.DmgType,tabSkill.Atk);
                            // Missiles launch only for SB and Rotate target types.
                            switch (tabSkill.TargetType)
                            {
                                case DTSkill.Info.TargetTypes.SB:
                                    for (int i = 0; i < toSBs.Count; i++)
                                    {
                                        Vector3 fromPos = SB.Body.GetBodyPartTrans(missile.StartBody).position;
                                        Vector3 toPos = toSBs[i].Body.GetBodyPartTrans(PartBody.Parts.Xiong).position;

                                        // Horizontal direction from the caster's StartBody part to
                                        // the target's Xiong part, turned OffsetDir degrees about
                                        // Y; 30 aims 30 degrees off that line.
                                        Quaternion dir = Utility.Math.Lookat_IgnoreHeight(fromPos, toPos) * Quaternion.Euler(0, missile.OffsetDir, 0);

                                        // OffsetPos is applied in the turned frame, so (0,0,1)
                                        // starts the missile one unit ahead along dir.
                                        Vector3 pos = fromPos + dir * missile.OffsetPos;
                                        Singleton<FabaoMissile>.Instance.Fire_JianToSB(missile.MissileID, di, SB, toSBs[i], pos, dir);
                                    }
                                    break;
                                case DTSkill.Info.TargetTypes.Rotate:
                                    for (int i = 0; i < toPostions.Count; i++)
                                    {
                                        // Aims along the caster's facing turned by OffsetDir; each
                                        // target position gets its own missile.
                                        Quaternion dir = SB.Rotation * Quaternion.Euler(0, missile.OffsetDir, 0);
                                        Vector3 pos = SB.Body.GetBodyPartTrans(missile.StartBody).position + (dir * missile.OffsetPos);
                                        Singleton<FabaoMissile>.Instance.Fire_JianToDir(missile.MissileID, di, SB, toPostions[i], pos, dir);
                                    }
                                    break;
                            }
                        }
                    }
                }
                //警告表现
                if (nextTime_Warning >= 0 && nextTime_Warning <= showTime)
                {
                    List<DTSkillShow.Info.WarningItem> nowItemList;
                    if (GetNextWarningItems(showTime, out nowItemList))
                    {
                        foreach (DTSkillShow.Info.WarningItem warn in nowItemList)
                        {
                            // isSelf places the warning at the caster's position and facing,
                            // whatever the target type.
                            if (warn.isSelf)
                            {
                                Singleton<EffectManager>.Instance.Play_Warning(warn.EffectID, warn.Breadth, warn.Extent, warn.EndTime, SB, 1, SB.Position, SB.Rotation, OnPlayEffect);
                            }
                            else
                            {
                                switch (tabSkill.TargetType)
                                {
                                    case DTSkill.Info.TargetTypes.Self:
                                    case DTSkill.Info.TargetTypes.SelfPostion:
                                        Singleton<EffectManager>.Instance.Play_Warning(warn.EffectID, warn.Breadth, warn.Extent, warn.EndTime, SB, 1, SB.Position, SB.Rotation, OnPlayEffect);
                                        break;
                                    case DTSkill.Info.TargetTypes.SB:
                                        for (int i = 0; i < toSBs.Count; i++)
                                        {
                                            Singleton<EffectManager>.Instance.Play_Warning(warn.EffectID, warn.Breadth, warn.Extent, warn.EndTime, SB, 1, toSBs[i].Position, toSBs[i].Rotation, OnPlayEffect);
                                        }
                                        break;
                                    case DTSkill.Info.TargetTypes.SBPostion:
                                        for (int i = 0; i < toPostions.Count; i++)
                                        {
                                            Singleton<EffectManager>.Instance.Play_Warning(warn.EffectID, warn.Breadth, warn.Extent, warn.EndTime, SB, 1, toPostions[i], SB.Rotation, OnPlayEffect);
                                        }
                                        break;
                                    case DTSkill.Info.TargetTypes.Rotate:
                                        // Rotate shows no target warnings; only isSelf warnings
                                        // appear for it.
                                        break;
                                }
                            }
                        }
                    }
                }
                //伤害表现
                if (nextTime_Dmg >= 0 && nextTime_Dmg <= showTime)
                {
                    List<DTSkill.Info.EffectDmgItem> nowItemList;
                    if (GetNextDmgItems(showTime, out nowItemList))
                    {
                        foreach (DTSkill.Info.EffectDmgItem dmg in nowItemList)
                        {
                            Debug.Log("TargetType:" + tabSkill.TargetType);
                            // Self deals no damage here. SB hits the listed targets directly,
                            // while the position types hit an area.
                            switch (tabSkill.TargetType)
                            {
                                case DTSkill.Info.TargetTypes.SB:
                                    // One DamageItem hits every target, with the caster's position
                                    // as the hit origin.
                                    DamageItem di0 = Singleton<DamageManager>.Instance.DamagaCreate(SB, dmg.DmgType, tabSkill.Atk);
                                    for (int i = 0; i < toSBs.Count; i++)
                                    {
                                        di0.Hit(toSBs[i], SB.Position);
                                    }
                                    break;
                                case DTSkill.Info.TargetTypes.SelfPostion:
                                case DTSkill.Info.TargetTypes.SBPostion:
                                case DTSkill.Info.TargetTypes.Rotate:
                                    // RangeExtent is both the search radius and the Rect length,
                                    // so an entry with zero or less is skipped with an error.
                                    if (dmg.RangeExtent <= 0)
                                    {
                                        Debug.LogError("伤害范围必须>0");
                                    }
                                    else
                                    {
                                        for (int i = 0; i < toPostions.Count; i++)
                                        {
                                            // A new DamageItem for each position.
                                            DamageItem di = Singleton<DamageManager>.Instance.DamagaCreate(SB, dmg.DmgType, tabSkill.Atk);
                                            // Candidates come from GetTargetList for this
                                            // position, the caster's camp, RangeExtent and
                                            // TargetMaxCount; the checks below only narrow that
                                            // list.
                                            List<StateBehaviour> sbList = CtrlPlayer.Instance.CPTarget.GetTargetList(toPostions[i], SB.CCS.Camp, dmg.RangeExtent, dmg.TargetMaxCount);
                                            for (int j = 0; j < sbList.Count; j++)
                                            {
                                                if (dmg.RangeType == (int)T_ActionSkill.RangeTypes.Sector)
                                                {
                                                    // Sector keeps targets within 45 degrees of the
                                                    // caster's facing, a 90-degree cone measured from
                                                    // the caster, not from the target position.
                                                    if (Quaternion.Angle(SB.Rotation, Utility.Math.Lookat_IgnoreHeight(SB.Position, sbList[j].Position)) > 45)
                                                    {
                                                        continue;
                                                    }
                                                }
                                                else if (dmg.RangeType == (int)T_ActionSkill.RangeTypes.Rect)
                                                {
                                                    Vector3 pos = sbList[j].Position - SB.Position;
                                                    // Rect measures the target's offset from the caster
                                                    // along the body's forward and right axes. With
                                                    // RangeExtent 5 and RangeBreadth 2, a target 3 ahead
                                                    // and 0.8 aside is kept; one 1.2 aside, or one
                                                    // behind the caster, is dropped.
                                                    float x = Vector3.Dot(SB.Body.transform.forward, pos);
                                                    if (x < 0 || x > dmg.RangeExtent || Mathf.Abs(Vector3.Dot(SB.Body.transform.right, pos)) > (dmg.RangeBreadth * 0.5f))
                                                    {
                                                        continue;
                                                    }
                                                }
                                                // The hit origin is the target position, not the
                                                // caster.
                                                di.Hit(sbList[j], toPostions[i]);
                                            }
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
            
            //在动作结束前结束技能
            switch (tabShow.EndType)
            {
                // With EndTypes.Time the action ends at EndTime whether or not items remain; other
                // end types are not handled here.
                case DTSkillShow.Info.EndTypes.Time:
                    if (showTime >= tabShow.EndTime)
                    {
                        ActionFinish();
                    }
                    break;
            }
        }

        void OnPlayEffect(PoolModel _pm)
        {
            listEndDestoryEffect.Add(_pm);
        }

        #region 表现获取

        /// <summary>
        /// Returns the last due item in list order and removes only that one; nextTime_Anim is
        /// rebuilt from items still in the future. Other due items stay in the list but are not
        /// counted, so they are reconsidered only at a later scan. It reads showTime, which
        /// ShowUpdate also passes as _time.
        /// </summary>
        bool GetNextAnimItem(float _time, out DTSkillShow.Info.AnimItem _itemNow)
        {
            _itemNow = null;
            nextTime_Anim = -1;

            for (int i = 0; i < tempList_Anim.Count; i++)
            {
                if (tempList_Anim[i].Time <= showTime)
                {
                    _itemNow = tempList_Anim[i];
                }
                else if (nextTime_Anim < 0 || nextTime_Anim > tempList_Anim[i].Time)
                {
                    nextTime_Anim = tempList_Anim[i].Time;
                }
            }
            if (_itemNow != null)
            {
                tempList_Anim.Remove(_itemNow);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Collects every due item, rebuilds nextTime_Effect from the rest, and then removes the
        /// due ones. For example, times 0.2, 0.2 and 0.5 at showTime 0.3 return two items and leave
        /// nextTime_Effect at 0.5.
        /// </summary>
        bool GetNextEffectItems(float _time, out List<DTSkillShow.Info.EffectItem> _listNow)
        {
            _listNow = null;
            nextTime_Effect = -1;

            if (tempList_Effect != null)
            {
                for (int i = 0; i < tempList_Effect.Count; i++)
                {
                    if (tempList_Effect[i].Time <= _time)
                    {
                        if (_listNow == null)
                        {
                            _listNow = new List<DTSkillShow.Info.EffectItem>();
                        }
                        _listNow.Add(tempList_Effect[i]);
                    }
                    else if (nextTime_Effect < 0 || nextTime_Effect > tempList_Effect[i].Time)
                    {
                        nextTime_Effect = tempList_Effect[i].Time;
                    }
                }
            }

            if (_listNow != null && _listNow.Count > 0)
            {
                for (int i = 0; i < _listNow.Count; i++)
                {
                    // Removal runs after the scan, so the loop indices above stay valid.
                    tempList_Effect.Remove(_listNow[i]);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same scheme as GetNextEffectItems, applied to missiles.
        /// </summary>
        bool GetNextMissileItems(float _time, out List<DTSkillShow.Info.MissileItem> _listNow)
        {
            _listNow = null;
            nextTime_Missile = -1;

            if (tempList_Missile != null)
            {
                for (int i = 0; i < tempList_Missile.Count; i++)
                {
                    if (tempList_Missile[i].Time <= _time)
                    {
                        if (_listNow == null)
                        {
                            _listNow = new List<DTSkillShow.Info.MissileItem>();
                        }
                        _listNow.Add(tempList_Missile[i]);
                    }
                    else if (nextTime_Missile < 0 || nextTime_Missile > tempList_Missile[i].Time)
                    {
                        nextTime_Missile = tempList_Missile[i].Time;
                    }
                }
            }

            if (_listNow != null && _listNow.Count > 0)
            {
                for (int i = 0; i < _listNow.Count; i++)
                {
                    tempList_Missile.Remove(_listNow[i]);
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same scheme, keyed on ShowTime.
        /// </summary>
        bool GetNextWarningItems(float _time, out List<DTSkillShow.Info.WarningItem> _listNow)
        {
            _listNow = null;
            nextTime_Warning = -1;

            if (tempList_Warning != null)
            {
                for (int i = 0; i < tempList_Warning.Count; i++)
                {
                    if (tempList_Warning[i].ShowTime <= _time)
                    {
                        if (_listNow == null)
                        {
                            _listNow = new List<DTSkillShow.Info.WarningItem>();
                        }
                        _listNow.Add(tempList_Warning[i]);
                    }
                    else if (nextTime_Warning < 0 || nextTime_Warning > tempList_Warning[i].ShowTime)
                    {
                        nextTime_Warning = tempList_Warning[i].ShowTime;
                    }
                }
            }

            if (_listNow != null && _listNow.Count > 0)
            {
                for (int i = 0; i < _listNow.Count; i++)
                {
                    tempList_Warning.Remove(_listNow[i]);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same scheme, applied to the skill's damage entries.
        /// </summary>
        bool GetNextDmgItems(float _time,out List<DTSkill.Info.EffectDmgItem> _listNow)
        {
            _listNow = null;
            nextTime_Dmg = -1;

            if(tempList_Dmg != null)
            {
                for (int i = 0; i < tempList_Dmg.Count; i++)
                {
                    if (tempList_Dmg[i].Time <= _time)
                    {
                        if (_listNow == null)
                        {
                            _listNow = new List<DTSkill.Info.EffectDmgItem>();
                        }
                        _listNow.Add(tempList_Dmg[i]);
                    }
                    else if (nextTime_Dmg < 0 || nextTime_Dmg > tempList_Dmg[i].Time)
                    {
                        nextTime_Dmg = tempList_Dmg[i].Time;
                    }
                }
            }
            if (_listNow != null && _listNow.Count > 0)
            {
                for (int i = 0; i < _listNow.Count; i++)
                {
                    tempList_Dmg.Remove(_listNow[i]);
                }
                return true;
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Draws a cylinder at _center to show a radius. The primitive is 1 unit wide and 2 tall,
        /// so scale 2 * _range gives radius _range and 0.5 makes it 1 unit tall.
        /// </summary>
        private void debugShowRange(Vector3 _center, float _range)
        {
            GameObject sp = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
            sp.transform.position = _center;
            sp.transform.localScale = new Vector3(_range * 2, 0.5f, _range * 2);
        }
    }
}
