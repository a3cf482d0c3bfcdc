/*
 * Finds units the player can target. Both queries scan every behaviour from EntityManager and skip
 * units that are dead, have camp 0, belong to the given camp, or cannot be selected. They compare
 * distance on the horizontal plane only. GetTargetList keeps the nearest N within a radius, while
 * GetTargetClosest returns the single nearest and reports its distance through an out parameter.
 * The parameterless GetTargetList overload returns null.
 */
using System;
using System.Collections.Generic;
using WeltaVel;
using UnityEngine;

namespace GameMain
{
    public class CPlayerTarget : MonoBehaviour
    {
        public StateBehaviour SB;

        /// <summary>
        /// 绑定玩家行为类(此控制类必须获取行为类)
        /// </summary>
        /// <param name="_sb">玩家行为</param>
        public void BindPlayer(StateBehaviour _sb)
        {
            SB = _sb;
        }

        /// <summary>
        /// 解除玩家行为类
        /// </summary>
        public void DiscardPlayer()
        {
            SB = null;
        }

        /// <summary>
        /// 获取目标列表
        /// </summary>
        public List<StateBehaviour> GetTargetList()
        {
            return null;
        }

        /// <summary>
        /// 获取在 dis 范围内距离 _center 最近的 _count 个目标
        /// </summary>
        /// <param name="_center">圆心点</param>
        /// <param name="_camp">需要过滤的阵营</param>
        /// <param name="_dis">范围</param>
        /// <param name="_count">目标个数</param>
        /// <returns></returns>
        public List<StateBehaviour> GetTargetList(Vector3 _center, int _camp, float _dis, int _count)
        {
            // A count of 0 returns an empty list at once; a negative count removes the limit.
            if (_count == 0)
            {
                return new List<StateBehaviour>();
            }
            if (_count < 0)
            {
                _count = int.MaxValue;
            }
            //记录目标
            Dictionary<StateBehaviour, float> TargetList = new Dictionary<StateBehaviour, float>();
            List<StateBehaviour> SBs= Singleton<EntityManager>.Instance.GetSBAll();

            foreach (StateBehaviour item in SBs)
            {
                // _camp is the caller's own camp, so only other nonzero camps pass this filter.
                if (item.IsDie() || item.CCS.Camp == 0 || item.CCS.Camp == _camp)
                {                
                    continue;
                }
                if (!item.IsCanSelect())
                {
                    continue;
                }
                // Height is ignored, so a unit directly above or below the centre counts as
                // distance 0.
                float TmpDis = Utility.Math.Distance_IgnoreHeight(_center, item.Position);

                //如果距离超出范围距离，则跳过
                if (TmpDis > _dis)
                {
                    continue;
                }

                // When the record is full, a new unit replaces the farthest kept one only if it is
                // strictly closer. With count 2 and distances 5, 8, 3 arriving in that order, 8 is
                // evicted and {5, 3} remain; a tie with the farthest keeps the earlier unit.
                if (TargetList.Count >= _count)
                {
                    //找到记录里面距离最大的目标索引
                    float _maxDis = 0;
                    StateBehaviour _maxDisSB = null;
                    foreach (var _item in TargetList)
                    {
                        if (_item.Value > _maxDis)
                        {
                            _maxDis = _item.Value;
                            _maxDisSB = _item.Key;
                        }
                    }
                    //如果最大距离小于当前目标距离，则跳过改目标
                    if (TmpDis >= _maxDis)
                    {                    
                        continue;
                    }
                    else //替换记录
                    {
                        TargetList.Remove(_maxDisSB);
                    }
                }
                TargetList.Add(item, TmpDis);
            }
            // The result holds the kept units but is not sorted by distance.
            List<StateBehaviour> _tempList = new List<StateBehaviour>();
            foreach (var _item in TargetList)
            {            
                _tempList.Add(_item.Key);
            }
            return _tempList;
        }

        /// <summary>
        /// 获取距离自身最近的目标
        /// </summary>
        /// <param name="_center">圆心点</param>
        /// <param name="_camp">需要过滤的阵营</param>
        /// <param name="_maxDis">范围</param>
        /// <returns></returns>
        public StateBehaviour GetTargetClosest(Vector3 _center, int _camp, float _maxDis, out float _dis)
        {
            // A range of 0 returns null with distance float.MaxValue; a negative range means
            // unlimited.
            if (_maxDis == 0)
            {
                _dis = float.MaxValue;
                return null;
            }
            if (_maxDis < 0)
            {
                _maxDis = float.MaxValue;
            }        
            float _tempdis = _maxDis;
            StateBehaviour _SB=null;

            List<StateBehaviour> SBs = Singleton<EntityManager>.Instance.GetSBAll();
            foreach (StateBehaviour item in SBs)
            {
                if (item.IsDie() || item.CCS.Camp == 0 || item.CCS.Camp == _camp)
                {
                    continue;
                }
                if (!item.IsCanSelect())
                {
                    continue;
                }
                float TmpDis = Utility.Math.Distance_IgnoreHeight(_center, item.transform.position);

                // The strict comparison excludes a unit exactly at _maxDis. If nothing qualifies,
                // _dis comes back as the range itself: a range of 10 with no target returns null
                // and 10.
                if (TmpDis < _tempdis)
                {
                    _tempdis = TmpDis;
                    _SB = item;
                }
            }
            _dis = _tempdis;
            return _SB;
        }
    }
}
