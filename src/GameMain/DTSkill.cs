/*
 * Holds the fixed table of skill rows keyed by ID, built in code on the first debugGet call. A row
 * describes its damage either as a list of area effects or as a single missile entry, along with
 * cooldown, damage factor, target type, count and range. Every shown row fills exactly one of
 * those two and leaves the other null, so callers must check which is present. DTMonster rows
 * refer to these IDs through SkillList, and unknown IDs return null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameMain
{
    /// <summary>
    /// 技能表
    /// </summary>
    public class DTSkill : WeltaVel.Singleton<DTSkill>
    {
        public class Info
        {
            public int ID;
            /// <summary>
            /// Every shown row sets ShowID equal to ID.
            /// </summary>
            public int ShowID;
            public float CD;
            /// <summary>
            /// Only rows 14099802 and 14099803 set this, to 0.2 and 0.1; every other row leaves it
            /// at 0.
            /// </summary>
            public float lostHP;

            public List<EffectDmgItem> listEffectDmg;   //直接对范围造成伤害（例如：全屏怒气）

            public MissileDmgItem MissileDmg;   //导弹对单体伤害时的效果（例如：召唤导弹）

            public int Atk;     //此技能的伤害系数
            public TargetTypes TargetType;
            public int TargetCount; //目标个数
            public float TargetRange; //技能范围

            public class EffectDmgItem
            {
                public int DmgType;
				public float Time;      //效果播放时间时间
                public int RangeType;
                public float RangeExtent;        //范围大小
				/// <summary>
				/// Only row 14099802 sets this, together with RangeType 3; all other items leave it
				/// at 0.
				/// </summary>
				public float RangeBreadth;        //范围大小,当范围为梯形时改值生效
                /// <summary>
                /// Items that set a shape use -1 here. The item in row 18102201 sets no shape
                /// fields, so its RangeType, RangeExtent and TargetMaxCount stay 0.
                /// </summary>
                public int TargetMaxCount;      //最大目标数量
			}

            public class MissileDmgItem
            {
                public int DmgType;
			}

            public enum EndTypes
            {
                Time,   //时间到
            }
            /// <summary>
            /// The values are explicit and not contiguous (0, 1, 10, 11, 20), so casting an int
            /// that lies between them gives a value with no named member.
            /// </summary>
            public enum TargetTypes
            {
                Self,
                SelfPostion,

                SB = 10,
                SBPostion = 11,

                Rotate = 20,
            }
        }

        Dictionary<int, Info> data = new Dictionary<int, Info>();
        private bool isInit;
        /// <summary>
        /// isInit is set before rows are added; a repeated ID throws from Dictionary.Add and leaves
        /// the table partly filled and never rebuilt.
        /// </summary>
        private void debugInit()
        {
            isInit = true;

            Info newInfo;

            // Row 1 has the largest Atk shown, 800, with CD 10 and a TargetRange of 30 against an
            // effect extent of 8.
            newInfo = new Info()
            {
                ID = 1,
                ShowID = 1,
                listEffectDmg = new List<Info.EffectDmgItem>
                {
                    new Info.EffectDmgItem
                    {
                        DmgType = 1,
                        Time = 1.6f,    //爆发特效
                        RangeType = 1,  //范围类型：圆形
                        RangeExtent = 8,
                        TargetMaxCount = -1,
                    },
                },
                Atk = 800,
                CD = 10,
                TargetType = Info.TargetTypes.SBPostion,
                TargetCount = 1,
                TargetRange = 30,
            };
            data.Add(newInfo.ID, newInfo);

            newInfo = new Info()
            {
                ID = 18102201,
                ShowID = 18102201,
                listEffectDmg = new List<Info.EffectDmgItem>
                {
                    new Info.EffectDmgItem
                    {
                        DmgType = 1,
                        Time = 0.83f,    //爆发特效
                    },
                },
                Atk = 10,
                CD = 2,
                TargetType = Info.TargetTypes.SB,
                TargetCount = 1,
                TargetRange = 2,
            };
            data.Add(newInfo.ID, newInfo);

            // This is a missile row: MissileDmg is set and listEffectDmg stays null. Its ID
            // matches DTMissile row 18301201.
            newInfo = new Info()
            {
                ID = 18301201,
                ShowID = 18301201,
                MissileDmg = new Info.MissileDmgItem
                {
                    DmgType = 1,
                 },
                Atk = 10,
                CD = 2,
                TargetType = Info.TargetTypes.Rotate,
                TargetCount = 1,
                TargetRange = 10,
            };
            data.Add(newInfo.ID, newInfo);

            newInfo = new Info()
            {
                ID = 18202201,
                ShowID = 18202201,
                listEffectDmg = new List<Info.EffectDmgItem>
                {
                    new Info.EffectDmgItem
                    {
                        DmgType = 1,
                        Time = 1.2f,    //爆发特效
                        RangeType = 1,  //范围类型：圆形
                        RangeExtent = 3,
                        TargetMaxCount = -1,
                    },
                },
                Atk = 10,
                CD = 2,
                TargetType = Info.TargetTypes.SelfPostion,
                TargetCount = 1,
                TargetRange = 2.5f,
            };
			data.Add(newInfo.ID, newInfo);

			newInfo = new Info()
            {
                ID = 14099801,
                ShowID = 14099801,
                MissileDmg = new Info.MissileDmgItem
                {
                    DmgType = 1,
                },
                Atk = 100,
                CD = 2,
                TargetType = Info.TargetTypes.Rotate,
                TargetCount = 1,
                TargetRange = 6,
            };
            data.Add(newInfo.ID, newInfo);

            // This is the only row whose effect uses RangeType 3 and RangeBreadth. It also has the
            // largest CD shown, 12.
            newInfo = new Info()
            {
                ID = 14099802,
                ShowID = 14099802,
                listEffectDmg = new List<Info.EffectDmgItem>
                {
                    new Info.EffectDmgItem
                    {
                        DmgType = 1,
                        Time = 2,    //爆发特效
                        RangeType = 3,
                        RangeExtent = 10,
                        RangeBreadth = 4,
                        TargetMaxCount = -1,
                    },
                },
                Atk = 500,
                CD = 12,
                lostHP = 0.2f,

                TargetType = Info.TargetTypes.Rotate,
                TargetCount = 1,
                TargetRange = 12,
            };
            data.Add(newInfo.ID, newInfo);

            newInfo = new Info()
            {
                ID = 14099803,
                ShowID = 14099803,
                MissileDmg = new Info.MissileDmgItem
                {
                    DmgType = 1,
                },
                Atk = 100,
                CD = 6,
                lostHP = 0.1f,
                TargetType = Info.TargetTypes.Rotate,
                TargetCount = 1,
                TargetRange = 12,
            };
            data.Add(newInfo.ID, newInfo);
        }
        /// <summary>
        /// The table is built on the first call. Returns the stored Info, or null for an unknown
        /// ID; its nested list and items are stored objects too, so changing them alters later
        /// lookups.
        /// </summary>
        public Info debugGet(int _id)
        {
            if (!isInit)
                debugInit();

            Info getInfo;
            data.TryGetValue(_id, out getInfo);
            return getInfo;
        }
    }
}
