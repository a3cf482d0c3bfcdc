/*
 * Holds the fixed table of magic-item rows keyed by ID, built in code on the first debugGet call
 * and kept after that. Each row pairs a model with a behaviour type, a MissileID that names a
 * DTMissile key, and attack range, cooldown and damage. Fields a row initializer omits keep the
 * class defaults, so most rows set only what differs. Unknown IDs return null.
 */
using System.Collections.Generic;

namespace GameMain
{
    /// <summary>
    /// 法宝表
    /// </summary>
    public class DTFabao : WeltaVel.Singleton<DTFabao>
    {
        public class Info
        {
            public int ID;
            public int ModelID;
            public float OffsetRotateX;
            public FabaoTypes Type;
            public int MissileID;
            /// <summary>
            /// Field initializers run before the object initializer, so a row that omits AtkRange,
            /// AtkCD or AtkDmg gets 12, 1 or 40. No shown row sets AtkDmg, so every row has 40.
            /// </summary>
            public float AtkRange = 12;
            public float AtkCD =  1;
            public int AtkDmg = 40;
        }
        /// <summary>
        /// The values are implicit, 0 to 5 in declaration order, so inserting a member shifts the
        /// numbers of every later one.
        /// </summary>
        public enum FabaoTypes
        {
            JianToSB,
            JianToDir,
            JianQuan,
            DaoPi,
            Hulu,
            Zhong,
        }

        Dictionary<int,Info> data = new Dictionary<int, Info>();
        private bool isInit;
        /// <summary>
        /// isInit is set before rows are added. A repeated ID makes Dictionary.Add throw and leaves
        /// a partial table that is never rebuilt.
        /// </summary>
        private void debugInit()
        {
            isInit = true;

            Info newInfo;

            newInfo = new Info()
            {
                ID = 101,
                ModelID = 150230,
                OffsetRotateX = 90,
                Type = FabaoTypes.JianToDir,
                MissileID = 151230,
                AtkCD = 1,
            };
            data.Add(newInfo.ID, newInfo);

            newInfo = new Info()
            {
                ID = 102,
                ModelID = 150231,
                OffsetRotateX = 90,
                Type = FabaoTypes.JianToDir,
                MissileID = 151231,
            };
            // This row omits AtkCD and AtkRange and so uses the defaults 1 and 12, while row 101
            // states AtkCD = 1 explicitly.
            data.Add(newInfo.ID, newInfo);

            newInfo = new Info()
            {
                ID = 103,
                ModelID = 150232,
                OffsetRotateX = 90,
                Type = FabaoTypes.JianToDir,
                MissileID = 151232,
            };
            data.Add(newInfo.ID, newInfo);

            newInfo = new Info()
            {
                ID = 111,
                ModelID = 150230,
                OffsetRotateX = 90,
                Type = FabaoTypes.JianToSB,
                MissileID = 150230,
            };
            // The JianToSB rows reuse their model ID as MissileID, and each of those IDs is a key
            // in the DTMissile table.
            data.Add(newInfo.ID, newInfo);

            newInfo = new Info()
            {
                ID = 112,
                ModelID = 150231,
                OffsetRotateX = 90,
                Type = FabaoTypes.JianToSB,
                MissileID = 150231,
            };
            data.Add(newInfo.ID, newInfo);

            newInfo = new Info()
            {
                ID = 113,
                ModelID = 150232,
                OffsetRotateX = 90,
                Type = FabaoTypes.JianToSB,
                MissileID = 150232,
            };
            data.Add(newInfo.ID, newInfo);

            newInfo = new Info()
            {
                ID = 114,
                ModelID = 150233,
                OffsetRotateX = 90,
                Type = FabaoTypes.JianToSB,
                MissileID = 150233,
				AtkCD = 2,
				AtkRange = 15
            };
			// This row overrides both attack values, AtkCD 2 and AtkRange 15, instead of the
			// defaults 1 and 12.
			data.Add(newInfo.ID, newInfo);

            // No MissileID is set, so it stays 0, which is not a DTMissile key; the same holds for
            // row 131.
            newInfo = new Info()
            {
                ID = 121,
                ModelID = 150230,
                OffsetRotateX = 90,
                Type = FabaoTypes.JianQuan,
                AtkCD = 0.4f,
                AtkRange = 8,
            };
            data.Add(newInfo.ID, newInfo);

            newInfo = new Info()
            {
                ID = 131,
                ModelID = 120111,
                OffsetRotateX = 90,
                Type = FabaoTypes.DaoPi,
                AtkCD = 1,
                AtkRange = 6,
            };
            data.Add(newInfo.ID, newInfo);

            // OffsetRotateX here is -90, the only negative value, against 90 for rows 101 to 131
            // and 0 for row 311.
            newInfo = new Info()
            {
                ID = 211,
                ModelID = 150211,
                Type = FabaoTypes.Hulu,
                MissileID = 150211,
                AtkCD = 3,
                AtkRange = 15,
                OffsetRotateX = -90
            };
			data.Add(newInfo.ID, newInfo);

			newInfo = new Info()
            {
                ID = 311,
                ModelID = 150310,
                OffsetRotateX = 0,
                Type = FabaoTypes.Zhong,
                MissileID = 150310,
                AtkCD = 1,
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
