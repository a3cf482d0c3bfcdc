/*
 * Holds the fixed table of missile rows keyed by ID, built in code on the first debugGet call.
 * Rows give a model plus turn time, scale, speed, lifetime and hit wait, and any value a row
 * leaves out keeps the field default. Every ID referenced by DTFabao.MissileID appears here;
 * lookups of other IDs return null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameMain
{
    /// <summary>
    /// 导弹表
    /// </summary>
    public class DTMissile : WeltaVel.Singleton<DTMissile>
    {
        /// <summary>
        /// Rows 150230 to 150232 set nothing beyond ID and model, so they carry all the defaults:
        /// SlerpTime 0.8, Scale 1, MoveSpeed 12, LifeTime 5 and HitWaitTime 1.
        /// </summary>
        public class Info
        {
            public int ID;
            public int ModelID;
            public float SlerpTime = 0.8f;  //转向时间
            public float Scale = 1;          //特效缩放比例
            public float MoveSpeed = 12;     //导弹飞行速度
            public float LifeTime = 5;       //导弹寿命
            public float HitWaitTime = 1;    //导弹碰撞等待时间
        }

        Dictionary<int, Info> data = new Dictionary<int, Info>();
        private bool isInit;
        /// <summary>
        /// isInit is set before rows are added, so a throw from Dictionary.Add on a repeated ID
        /// would leave the table partial for good.
        /// </summary>
        private void debugInit()
        {
            isInit = true;

            Info newInfo;

            newInfo = new Info()
            {
                ID = 150230,
                ModelID = 150230,
            };
            data.Add(newInfo.ID, newInfo);

            newInfo = new Info()
            {
                ID = 150231,
                ModelID = 150231,
            };
            data.Add(newInfo.ID, newInfo);

            newInfo = new Info()
            {
                ID = 150232,
                ModelID = 150232,
            };
            data.Add(newInfo.ID, newInfo);

            newInfo = new Info()
            {
                ID = 150233,
                ModelID = 150233,
                MoveSpeed = 8,
                HitWaitTime = 0,
                Scale = 4,
            };
            data.Add(newInfo.ID, newInfo);

            // The ID differs from the model. Row 151230 reuses model 150230 with HitWaitTime 0
            // instead of the default 1, and rows 151231 and 151232 do the same for their models.
            newInfo = new Info()
            {
                ID = 151230,
                ModelID = 150230,
                HitWaitTime = 0,
            };
            data.Add(newInfo.ID, newInfo);

            newInfo = new Info()
            {
                ID = 151231,
                ModelID = 150231,
                HitWaitTime = 0,
            };
            data.Add(newInfo.ID, newInfo);

            newInfo = new Info()
            {
                ID = 151232,
                ModelID = 150232,
                HitWaitTime = 0,
            };
            data.Add(newInfo.ID, newInfo);

            newInfo = new Info()
            {
                ID = 150211,
                ModelID = 150211,
                MoveSpeed = 8,
                HitWaitTime = 2,
                Scale = 2,
            };
            data.Add(newInfo.ID, newInfo);

            newInfo = new Info()
            {
                ID = 150310,
                ModelID = 150310,
                MoveSpeed = 8,
                HitWaitTime = 0.6f,
                Scale = 2.5f,
            };
            data.Add(newInfo.ID, newInfo);

            // ID and ModelID differ here, and the ID equals DTSkill row 18301201, which carries a
            // MissileDmg entry.
            newInfo = new Info()
            {
                ID = 18301201,
                ModelID = 183012001,
                SlerpTime = 0,
                MoveSpeed = 8,
                HitWaitTime = 0,
            };
            data.Add(newInfo.ID, newInfo);

            // Rows 140998001 and 140998003 both set SlerpTime to 0. Their lifetimes differ: 0.8
            // here against 10 in the next row.
            newInfo = new Info()
            {
                ID = 140998001,
                ModelID = 140998001,
                SlerpTime = 0,
                MoveSpeed = 6,
                LifeTime = 0.8f,
                HitWaitTime = 0,
            };
            data.Add(newInfo.ID, newInfo);

            newInfo = new Info()
            {
                ID = 140998003,
                ModelID = 140998003,
                SlerpTime = 0,
                MoveSpeed = 5,
                LifeTime = 10,
                HitWaitTime = 0,
            };
            data.Add(newInfo.ID, newInfo);
        }
        /// <summary>
        /// The table is built on the first call. An unknown ID leaves getInfo null, and null is
        /// returned.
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
