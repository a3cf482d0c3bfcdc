/*
 * Provides skill presentation entries keyed by skill id through a singleton. The entries are built
 * in code as Info objects the first time debugGet is called, not parsed from a data row. Each Info
 * holds an end rule and end time, plus timed trigger lists of animations, effects, missiles and
 * warning areas. debugGet fills the table once per instance and then looks up an id, returning
 * null when no entry matches.
 */
using WeltaVel;
using WeltaVel.DataTable;
using System.Collections.Generic;
using UnityEngine;

namespace GameMain
{
    /// <summary>
    /// 技能演出表
    /// </summary>
    public class DTSkillShow : Singleton<DTSkillShow>
    {
        /// <summary>
        /// 单条技能演出数据
        /// </summary>
        public class Info
        {
            /// <summary>
            /// Time is the only member, and its value 0 is also the enum default, so an Info built
            /// without setting EndType still ends up with Time.
            /// </summary>
            public enum EndTypes
            {
                /// <summary>
                /// 用时间判断是否结束
                /// </summary>
                Time = 0
            }

            /// <summary>
            /// 技能ID
            /// </summary>
            public int ID;

            /// <summary>
            /// 结束条件
            /// </summary>
            public EndTypes EndType;

            /// <summary>
            /// 结束时间
            /// </summary>
            public float EndTime;

            /// <summary>
            /// 动作触发列表
            /// </summary>
            public List<AnimItem> listAnim;

            /// <summary>
            /// 特效触发列表
            /// </summary>
            public List<EffectItem> listEffect;

            /// <summary>
            /// 飞弹触发列表
            /// </summary>
            public List<MissileItem> listMissile;

            /// <summary>
            /// 预警触发列表
            /// </summary>
            public List<WarningItem> listWarning;

            /// <summary>
            /// 动作数据
            /// </summary>
            public class AnimItem
            {
                /// <summary>
                /// 动作ID
                /// </summary>
                public int AnimID;

                /// <summary>
                /// 触发时间
                /// </summary>
                public float Time;

                /// <summary>
                /// 动作速度
                /// </summary>
                public float Speed;
            }

            /// <summary>
            /// 飞弹数据
            /// </summary>
            public class MissileItem
            {
                /// <summary>
                /// 飞弹ID
                /// </summary>
                public int MissileID;

                /// <summary>
                /// 创建时间
                /// </summary>
                public float Time;

                /// <summary>
                /// 创建部位
                /// </summary>
                public PartBody.Parts StartBody = PartBody.Parts.Xiong;

                /// <summary>
                /// 创建偏移位置，相机为空间朝向
                /// </summary>
                public Vector3 OffsetPos = Vector3.zero;

                /// <summary>
                /// 创建偏移位置,左右角度
                /// </summary>
                public float OffsetDir;
            }

            /// <summary>
            /// 特效数据
            /// </summary> 
            public class EffectItem
            {
                /// <summary>
                /// 特效ID
                /// </summary>
                public int EffectID;

                /// <summary>
                /// 创建时间
                /// </summary>
                public float Time;

                /// <summary>
                /// 是否追踪
                /// </summary>
                public bool isTerget;
            }

            /// <summary>
            /// 预警数据
            /// </summary>
            public class WarningItem
            {
                /// <summary>
                /// 索引
                /// </summary>
                public int EffectID;

                /// <summary>
                /// 显示时间
                /// </summary>
                public float ShowTime;

                /// <summary>
                /// 结束时间
                /// </summary>
                public float EndTime;

                /// <summary>
                /// 是否自己的位置
                /// </summary>
                public bool isSelf;

                /// <summary>
                /// 长
                /// </summary>
                public float Extent;

                /// <summary>
                /// 宽
                /// </summary>
                public float Breadth;
            }
        }

        /// <summary>
        /// Maps Info.ID to its Info. Only debugInit fills it, and Dictionary.Add throws on a
        /// repeated key, so every hard-coded ID must be distinct; the seven IDs below are.
        /// </summary>
        private Dictionary<int, Info> data = new Dictionary<int, Info>();

        /// <summary>
        /// 用于测试
        /// </summary>
        private bool isInit;
        /// <summary>
        /// Builds seven entries. Any trigger list left out of an initializer stays null, not empty:
        /// entry 1 has null listMissile and listWarning, so readers must check each list for null
        /// before iterating it. Every trigger time set here is below its entry's EndTime.
        /// </summary>
        private void debugInit()
        {
            // The flag is set before any entry is added, so debugInit runs at most once per
            // instance, even if a later Add throws.
            isInit = true;

            // Entry 1 has one animation at time 0 and two effects, at 0 and at 1.5; both fall
            // before the 1.6 EndTime, and only the second has isTerget set.
            var info = new Info()
            {
                ID = 1,
                EndType = Info.EndTypes.Time,
                EndTime = 1.6f,
                listAnim = new List<Info.AnimItem>()
                {
                    new Info.AnimItem(){AnimID=1,Time=0,Speed=1}
                },
                listEffect = new List<Info.EffectItem>()
                {
                    new Info.EffectItem(){EffectID=120000001,Time=0,isTerget=false},
                    new Info.EffectItem(){EffectID=120000002,Time=1.5f,isTerget=true}
                }
            };
            data.Add(info.ID, info);

            // One animation at 0, then two effects close together, at 0.8 and 0.83, within an
            // EndTime of 1.2.
            info = new Info()
            {
                ID = 18102201,
                EndType = Info.EndTypes.Time,
                EndTime = 1.2f,
                listAnim = new List<Info.AnimItem>()
                {
                    new Info.AnimItem(){AnimID=201,Time=0,Speed=1}
                },
                listEffect = new List<Info.EffectItem>()
                {
                    new Info.EffectItem(){EffectID=141299001,Time=0.8f,isTerget=false},
                    new Info.EffectItem(){EffectID=140110003,Time=0.83f,isTerget=true}
                }
            };
            data.Add(info.ID, info);

            // This entry sets listMissile instead of listEffect. Its one missile starts at Wuqi_R
            // rather than the default Xiong, and keeps the default zero OffsetPos and OffsetDir.
            info = new Info()
            {
                ID = 18301201,
                EndType = Info.EndTypes.Time,
                EndTime = 1.55f,
                listAnim = new List<Info.AnimItem>()
                {
                    new Info.AnimItem(){AnimID=201,Time=0,Speed=1}
                },
                listMissile = new List<Info.MissileItem>()
                {
                    new Info.MissileItem(){MissileID=18301201,Time=0.6f,StartBody=PartBody.Parts.Wuqi_R}
                }
            };
            data.Add(info.ID, info);

            // Two animations, at 0 and 1, and effects at 1.15 and 1.2. It also has a warning shown
            // from 0 to 1, with isSelf set and Extent and Breadth both 6.
            info = new Info()
            {
                ID = 18202201,
                EndType = Info.EndTypes.Time,
                EndTime = 2.5f,
                listAnim = new List<Info.AnimItem>()
                {
                    new Info.AnimItem(){AnimID=201,Time=0,Speed=1},
                    new Info.AnimItem(){AnimID=202,Time=1,Speed=1}
                },
                listEffect = new List<Info.EffectItem>()
                {
                    new Info.EffectItem(){EffectID=141205001,Time=1.15f,isTerget=false},
                    new Info.EffectItem(){EffectID=140102001,Time=1.2f,isTerget=true}
                },
                listWarning  = new List<Info.WarningItem>()
                {
                   new Info.WarningItem(){EffectID=1001,ShowTime=0f,EndTime=1f,isSelf=true,Extent=6,Breadth=6}
                }
                
            };

            data.Add(info.ID, info);

           //BOSS

            //钳击·螯夹之收尾
            info = new Info()
            {
                ID = 14099801,
                EndType = Info.EndTypes.Time,
                EndTime = 1.0f,
                listAnim = new List<Info.AnimItem>()
                {
                    new Info.AnimItem(){AnimID=201, Time=0f, Speed=1}
                },
                listMissile = new List<Info.MissileItem>()
                {
                    new Info.MissileItem(){MissileID=140998001,Time=0.3f,StartBody=PartBody.Parts.Xiong}
                }
            };
            // The entry above sets StartBody to Xiong, the same value MissileItem already defaults
            // to; its missile fires at 0.3, within a 1.0 EndTime.
            data.Add(info.ID, info);
            //钳击·螯夹之开始
            info = new Info()
            {
                ID = 14099802,
                EndType = Info.EndTypes.Time,
                EndTime = 3.25f,

                listAnim = new List<Info.AnimItem>()
                {
                    new Info.AnimItem(){AnimID=203,Time=0f,Speed=1},
                    new Info.AnimItem(){AnimID=205,Time=1.45f,Speed=1}
                },
                listEffect = new List<Info.EffectItem>()
                {
                    new Info.EffectItem(){EffectID=140998004,Time=0f,isTerget=false},
                    new Info.EffectItem(){EffectID=140998005,Time=0f,isTerget=false},
                    new Info.EffectItem(){EffectID=140998009,Time=1.1f,isTerget=false},
                    new Info.EffectItem(){EffectID=140998010,Time=1.95f,isTerget=false},
                },
                listWarning = new List<Info.WarningItem>()
                {
                    new Info.WarningItem(){EffectID=1003,ShowTime=0f,EndTime=2f,isSelf=true,Extent=10,Breadth=4}
                }
            };
            // The entry above has four effects, two of them at time 0. Its warning runs from 0 to
            // 2 with Extent 10 and Breadth 4, and its second animation starts at 1.45.
            data.Add(info.ID, info);
            //钳击·团战
            info = new Info()
            {
                ID = 14099803,
                EndType = Info.EndTypes.Time,
                EndTime = 1.65f,
                listAnim = new List<Info.AnimItem>()
                {
                    new Info.AnimItem(){AnimID=204,Time=0f,Speed=1}
                },
                listEffect = new List<Info.EffectItem>()
                {
                    new Info.EffectItem(){EffectID=140998004,Time=0f,isTerget=false},
                    new Info.EffectItem(){EffectID=140998005,Time=0f,isTerget=false},
                    new Info.EffectItem(){EffectID=142402003,Time=0.7f,isTerget=false},
                },
                listMissile = new List<Info.MissileItem>()
                {
                    new Info.MissileItem(){MissileID=140998003,Time=0.73f,StartBody=PartBody.Parts.EBottom,OffsetPos=new Vector3(0,1.5f,1),OffsetDir=0},
                    new Info.MissileItem(){MissileID=140998003,Time=0.73f,StartBody=PartBody.Parts.EBottom,OffsetPos=new Vector3(0,1.5f,1),OffsetDir=10},
                    new Info.MissileItem(){MissileID=140998003,Time=0.73f,StartBody=PartBody.Parts.EBottom,OffsetPos=new Vector3(0,1.5f,1),OffsetDir=20},
                    new Info.MissileItem(){MissileID=140998003,Time=0.73f,StartBody=PartBody.Parts.EBottom,OffsetPos=new Vector3(0,1.5f,1),OffsetDir=30},
                    new Info.MissileItem(){MissileID=140998003,Time=0.73f,StartBody=PartBody.Parts.EBottom,OffsetPos=new Vector3(0,1.5f,1),OffsetDir=40},
                    new Info.MissileItem(){MissileID=140998003,Time=0.73f,StartBody=PartBody.Parts.EBottom,OffsetPos=new Vector3(0,1.5f,1),OffsetDir=50},
                    new Info.MissileItem(){MissileID=140998003,Time=0.73f,StartBody=PartBody.Parts.EBottom,OffsetPos=new Vector3(0,1.5f,1),OffsetDir=-10},
                    new Info.MissileItem(){MissileID=140998003,Time=0.73f,StartBody=PartBody.Parts.EBottom,OffsetPos=new Vector3(0,1.5f,1),OffsetDir=-20},
                    new Info.MissileItem(){MissileID=140998003,Time=0.73f,StartBody=PartBody.Parts.EBottom,OffsetPos=new Vector3(0,1.5f,1),OffsetDir=-30},
                    new Info.MissileItem(){MissileID=140998003,Time=0.73f,StartBody=PartBody.Parts.EBottom,OffsetPos=new Vector3(0,1.5f,1),OffsetDir=-40},
                    new Info.MissileItem(){MissileID=140998003,Time=0.73f,StartBody=PartBody.Parts.EBottom,OffsetPos=new Vector3(0,1.5f,1),OffsetDir=-50},
                }
            };
            // The entry above creates eleven copies of missile 140998003 at 0.73. They share the
            // same part and OffsetPos and differ only in OffsetDir, which runs from -50 to 50 in
            // steps of 10, symmetric around 0.
            data.Add(info.ID, info);

        }

        /// <summary>
        /// The only public way in: the first call builds the table, and every call then looks up
        /// _id.
        /// </summary>
        public Info debugGet(int _id)
        {
            if (!isInit)
            {
                debugInit();
            }

            Info info;
            // The bool result is not used; when no entry matches, info keeps its default, and the
            // method returns null.
            data.TryGetValue(_id, out info);

            return info;
        }
    }
}
