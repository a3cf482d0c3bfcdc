/*
 * Casts skills for the bound player from number keys 1 to 3. SkillButton resolves the button to a
 * skill ID, loads its DTSkill row, rejects it while on cooldown, then collects targets according
 * to the row's TargetType using CPlayerTarget. DoSkill hands everything to the behaviour and
 * records the cooldown. Cooldowns live in SkillCD as expiry times keyed by skill ID, and each cast
 * announces its cooldown through EventManager.
 */
using System;
using System.Collections.Generic;
using WeltaVel;
using UnityEngine;

namespace GameMain
{
    public class CPlayerSkill : MonoBehaviour
    {
        public StateBehaviour SB;
        /// <summary>
        /// 技能cd
        /// 技能id，cd时间
        /// </summary>
        Dictionary<int, DateTime> SkillCD = new Dictionary<int, DateTime>();
        //技能键位绑定
        Dictionary<int, int> Buttonkeys = new Dictionary<int, int>();
        private Vector3 Raypoint;

        void Start()
        {
            //默认绑定键位
            BindSkillButtonkey(1, 1);
            // All three default keys map to skill ID 1 until BindSkillButtonkey replaces an entry.
            BindSkillButtonkey(2, 1);
            BindSkillButtonkey(3, 1);
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                SkillButton(1);
            }
            if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                SkillButton(2);
            }
            if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                SkillButton(3);
            }
        }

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
        /// 技能按键
        /// </summary>
        public void SkillButton(int _buttonID)
        {      
            if (SB == null || !SB.IsCanSkill())
            {
                return;
            }
            //获取绑定的技能
            int SkillID = GetSkillButtonkey(_buttonID);
            // TryGetValue leaves 0 for an unbound button, so 0 means "no skill".
            if (SkillID == 0)
            {
                Log.Error(_buttonID + "没有绑定技能");
                return;
            }
            DTSkill.Info TmpInfo = Singleton<DTSkill>.Instance.debugGet(SkillID);
            if (TmpInfo == null)
            {
                Log.Error(_buttonID+"没有技能数据");
                return;
            }
            //技能CD
            if (IsCD(TmpInfo.ID))
            {
                Debug.Log(_buttonID + "技能CD中");
                return;
            }
            
            // The lists are filled according to TargetType; a type not handled below leaves both
            // lists empty and TargetDir at 0.
            List<StateBehaviour> TargetSBs = new List<StateBehaviour>();
            List<Vector3> TargetPostion = new List<Vector3>();
            float TargetDir = 0;
            switch (TmpInfo.TargetType)
            {
                case DTSkill.Info.TargetTypes.Self:
                    TargetSBs.Add(SB);
                    break;
                case DTSkill.Info.TargetTypes.SelfPostion:
                    TargetPostion.Add(SB.Position);
                    break;
                case DTSkill.Info.TargetTypes.SB:
                    // Takes up to TargetCount nearest opposing units within TargetRange. If there
                    // are none, the method returns, so the skill is not cast and no cooldown
                    // starts.
                    List<StateBehaviour> _targetsSB = MonoSingleton<CtrlPlayer>.Instance.CPTarget.GetTargetList(SB.Position, SB.CCS.Camp, TmpInfo.TargetRange, TmpInfo.TargetCount);
                    if (_targetsSB.Count == 0)
                    {
                        Log.Error("技能没有找到目标");
                        return;
                    }
                    for (int i = 0; i < _targetsSB.Count; i++)
                    {
                        TargetSBs.Add(_targetsSB[i]);
                    }
                    break;
                case DTSkill.Info.TargetTypes.SBPostion:
                    // Same search as the SB case, but only the targets' positions are passed on.
                    List<StateBehaviour> _targetsSBPostion = MonoSingleton<CtrlPlayer>.Instance.CPTarget.GetTargetList(SB.Position, SB.CCS.Camp, TmpInfo.TargetRange, TmpInfo.TargetCount);
                    if (_targetsSBPostion.Count == 0)
                    {
                        Log.Error("技能没有找到目标");
                        return;
                    }
                    for (int i = 0; i < _targetsSBPostion.Count; i++)
                    {
                        TargetPostion.Add(_targetsSBPostion[i].Position);
                    }
                    break;
                case DTSkill.Info.TargetTypes.Rotate:
                    // Fetches only the single nearest target; the player turns to face it, and the
                    // resulting yaw becomes TargetDir.
                    List<StateBehaviour> _targetsRotate = MonoSingleton<CtrlPlayer>.Instance.CPTarget.GetTargetList(SB.Position, SB.CCS.Camp, TmpInfo.TargetRange, 1);
                    if (_targetsRotate.Count == 0)
                    {
                        Log.Error("技能没有找到目标");
                        return;
                    }
                    SB.SetFacetoPostion(_targetsRotate[0].Position);
                    TargetDir = SB.Rotation.eulerAngles.y;
                    break;
            }
            //释放技能
            DoSkill(TmpInfo.ID, TmpInfo.CD, TargetSBs, TargetPostion, TargetDir);
        }

        /// <summary>
        /// 获取绑定中的技能
        /// </summary>    
        public int GetSkillButtonkey(int _button)
        {
            int SkillID;
            Buttonkeys.TryGetValue(_button, out SkillID);
            return SkillID;
        }

        /// <summary>
        /// 绑定键位技能
        /// </summary>    
        public void BindSkillButtonkey(int _button, int _skillID)
        {
            // Indexer assignment adds or overwrites, so binding a button twice keeps the last
            // skill.
            Buttonkeys[_button] = _skillID;
        }

        /// <summary>
        /// 释放技能
        /// </summary>
        /// <param name="_skillID">技能ID</param>
        private void DoSkill(int _skillID, float _cd, List<StateBehaviour> _targetSBs, List<Vector3> _targetPostions, float _targetDir)
        {        
            // The cast starts from the player's current position and yaw. The cooldown is recorded
            // only after Do_Skill has been called.
            SB.Do_Skill(_skillID, SB.Position, SB.Rotation.eulerAngles.y, _targetSBs, _targetPostions, _targetDir);
            AddCD(_skillID, _cd);
        }

        /// <summary>
        /// 是否处于cd中
        /// </summary>
        /// <param name="_skillID">技能ID</param>
        /// <returns>true 已被使用   false 未被使用</returns>
        bool IsCD(int _skillID)
        {
            DateTime CD;
            // SkillCD stores the expiry time, not the duration: a 2.5 s skill cast at time t stays
            // on cooldown until t + 2.5 s. DateTime.Now is the system clock, so Unity's time scale
            // does not affect cooldowns.
            return SkillCD.TryGetValue(_skillID, out CD) && DateTime.Now < CD;
        }

        /// <summary>
        /// 记录cd时间
        /// </summary>
        /// <param name="_skillID">技能ID</param>
        /// <param name="_cd">需要CD的秒数</param>
        private void AddCD(int _skillID, float _cd)
        {
            SkillCD[_skillID] = DateTime.Now.AddSeconds(_cd);
            // Broadcasts OnPlayerCD with the skill ID, the expiry time and the duration in
            // seconds.
            Singleton<EventManager>.Instance.SendEvent((int)Enum_Evt.OnPlayerCD, _skillID, SkillCD[_skillID], _cd);
        }
    }
}
