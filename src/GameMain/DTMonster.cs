/*
 * Holds the fixed table of monster rows keyed by ID, built in code on the first debugGet call.
 * Each row sets camp, render zoom, speed, body model, combat stats and a list of skill IDs that
 * are keys in the DTSkill table. Behaviour ranges and stand time fall back to the field defaults
 * unless a row overrides them. Unknown IDs return null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameMain
{
    /// <summary>
    /// 怪物表
    /// </summary>
    public class DTMonster : WeltaVel.Singleton<DTMonster>
    {
        /// <summary>
        /// No shown row sets Name, so it stays null. SkillList is null on rows that omit it, namely
        /// 181000 and 181001.
        /// </summary>
        public class Info
        {
            public int ID;
            public string Name;
            public int Camp;
            public float Zoom;  //渲染缩放
            public float MoveSpeed; //移动速度
            public int Model_Body;
            public float HP;
            public int Atk;
            public int Def;
            public List<int> SkillList;

            /// <summary>
            /// Field initializers apply before each row's initializer. Rows 182022 and 140998 set
            /// no ranges, so they get StandTimeRange (3, 5), PatrolRange 5, FieldRange 8 and
            /// TrackRange 20.
            /// </summary>
            public Vector2 StandTimeRange = new Vector2(3,5);   //随机站立时间范围
            public float PatrolRange = 5;       //巡逻范围，自动返回范围
            public float FieldRange = 8;        //视野距离，范围内进入战斗状态
            public float TrackRange = 20;        //追踪距离，脱离此范围，脱战
        }

        Dictionary<int,Info> data = new Dictionary<int, Info>();
        private bool isInit;
        /// <summary>
        /// isInit is set before rows are added; a repeated ID throws from Dictionary.Add and leaves
        /// the table partly filled for good.
        /// </summary>
        private void debugInit()
        {
            isInit = true;

            Info newInfo;

            // Camp is stored as an int cast from E_CAMP_TYPE, and every shown row uses RIDE.
            newInfo = new Info()
            {
                ID = 181000,
                Camp = (int)E_CAMP_TYPE.RIDE,
                Zoom = 2,
                MoveSpeed = 4,
                Model_Body = 181022,
                HP = 1000,
                Atk = 100,
                Def = 1,
                PatrolRange = 0,
                FieldRange = 0,
            };
            data.Add(newInfo.ID, newInfo);

            // This row matches 181000 except for ID and Model_Body. Like 181000, it sets
            // PatrolRange and FieldRange to 0 and lists no skills.
            newInfo = new Info()
            {
                ID = 181001,
                Camp = (int)E_CAMP_TYPE.RIDE,
                Zoom = 2,
                MoveSpeed = 4,
                Model_Body = 182022,
                HP = 1000,
                Atk = 100,
                Def = 1,
                PatrolRange = 0,
                FieldRange = 0,
            };
            data.Add(newInfo.ID, newInfo);

            newInfo = new Info()
            {
                ID = 181022,
                Camp = (int)E_CAMP_TYPE.RIDE,
                Zoom = 1.5f,
                MoveSpeed = 5,
                Model_Body = 181022,
                HP = 1000,
                Atk = 100,
                Def = 1,
                FieldRange =  5,
                PatrolRange = 5,
                SkillList = new List<int>() { 18102201 },
            };
            data.Add(newInfo.ID, newInfo);

            newInfo = new Info()
            {
                ID = 183012,
                Camp = (int)E_CAMP_TYPE.RIDE,
                Zoom = 1.5f,
                MoveSpeed = 2,
                Model_Body = 183012,
                HP = 1000,
                Atk = 100,
                Def = 1,
                FieldRange = 12,
                PatrolRange = 4,
                SkillList = new List<int>() { 18301201 },
			};
			data.Add(newInfo.ID, newInfo);

            newInfo = new Info()
            {
                ID = 182022,
                Camp = (int)E_CAMP_TYPE.RIDE,
                Zoom = 1.5f,
                MoveSpeed = 3,
                Model_Body = 182022,
                HP = 1000,
                Atk = 100,
                Def = 20,
                SkillList = new List<int>() { 18202201 },
            };
			data.Add(newInfo.ID, newInfo);

            // This row has the highest HP and Atk in the table, 20000 and 200 against 1000 and 100
            // elsewhere. Its three skills are listed in the order 14099803, 14099802, 14099801.
            newInfo = new Info()
            {
                ID = 140998,
                Camp = (int)E_CAMP_TYPE.RIDE,
                Zoom = 1.3f,
                MoveSpeed = 3,
                Model_Body = 140998,
                HP = 20000,
                Atk = 200,
                Def = 10,
                SkillList = new List<int> { 14099803 , 14099802, 14099801 },
            };
            data.Add(newInfo.ID, newInfo);
        }
        /// <summary>
        /// Returns the stored Info, or null for an unknown ID; the table is built on the first
        /// call.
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
