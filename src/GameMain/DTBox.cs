/*
 * Holds a fixed table of treasure-box rows keyed by ID and builds it in code on the first lookup.
 * debugGet is the way in: it calls debugInit once, guarded by isInit, then returns the row for the
 * ID or null when there is none. Each row names a model, an opening effect, a box type and a JSON
 * parameter string. For every Fabao row the box ID is the FabaoID in that string plus 1000, for
 * example row 1101 carries FabaoID 101.
 */
using System.Collections.Generic;

namespace GameMain
{
    /// <summary>
    /// 宝箱表
    /// </summary>
    public class DTBox : WeltaVel.Singleton<DTBox>
    {
        /// <summary>
        /// One table row. Lookups return the stored instance, so a caller that changes a field
        /// changes it for every later lookup of that ID.
        /// </summary>
        public class Info
        {
            public int ID;
            public int ModelID;

            public int UseEffect;
            public BoxTypes BoxType;    //类型
            /// <summary>
            /// This is JSON text that callers parse themselves. Every shown row holds a single
            /// FabaoID key whose value is an ID in the DTFabao table.
            /// </summary>
            public string Parameters;   //参数
        }
        public enum BoxTypes
        {
            /// <summary>
            /// This is the value an Info gets when BoxType is never assigned; no shown row uses it.
            /// </summary>
            None,
            Fabao,  //法宝盒
            Yao,    //药材盒
        }

        /// <summary>
        /// debugInit fills this once. Dictionary.Add throws on a repeated key, so each new row
        /// needs an ID not already listed.
        /// </summary>
        Dictionary<int,Info> data = new Dictionary<int, Info>();
        private bool isInit;
        /// <summary>
        /// isInit is set before any row is added, so the table is built at most once. A throw
        /// partway through would leave a partial table that is never rebuilt.
        /// </summary>
        private void debugInit()
        {
            isInit = true;

            Info newInfo;

            // Each row is built into the same local and added to the dictionary before the next
            // row replaces it.
            newInfo = new Info()
            {
                ID = 1101,
                ModelID = 150230,//特效：棕色法宝
                UseEffect = 100000006,//开启时特效播放这个，热火朝天
                BoxType = BoxTypes.Fabao,
                Parameters = "{\"FabaoID\":101}",
            };
            data.Add(newInfo.ID, newInfo);

            newInfo = new Info()
            {
                ID = 1102,
                ModelID = 150231,//特效：蓝色法宝
                UseEffect = 100000007,//开启时特效播放这个，冰川
                BoxType = BoxTypes.Fabao,
                Parameters = "{\"FabaoID\":102}",
            };
            data.Add(newInfo.ID, newInfo);

            newInfo = new Info()
            {
                ID = 1103,
                ModelID = 150232,//特效：绿色法宝
                UseEffect = 100000005,//开启时特效播放这个，绿风稳住
                BoxType = BoxTypes.Fabao,
                Parameters = "{\"FabaoID\":103}",
            };
            data.Add(newInfo.ID, newInfo);

            newInfo = new Info()
            {
                ID = 1111,
                ModelID = 150230,//特效：棕色法宝
                UseEffect = 100000006,//开启时特效播放这个，热火朝天
                BoxType = BoxTypes.Fabao,
                Parameters = "{\"FabaoID\":111}",
            };
            data.Add(newInfo.ID, newInfo);

            newInfo = new Info()
            {
                ID = 1112,
                ModelID = 150231,//特效：蓝色法宝
                UseEffect = 100000007,//开启时特效播放这个，冰川
                BoxType = BoxTypes.Fabao,
                Parameters = "{\"FabaoID\":112}",
            };
            data.Add(newInfo.ID, newInfo);

            newInfo = new Info()
            {
                ID = 1113,
                ModelID = 150232,//特效：绿色法宝
                UseEffect = 100000005,//开启时特效播放这个，绿风稳住
                BoxType = BoxTypes.Fabao,
                Parameters = "{\"FabaoID\":113}",
            };
            data.Add(newInfo.ID, newInfo);

            newInfo = new Info()
            {
                ID = 1114,
                ModelID = 150233,//特效：金色法宝
                UseEffect = 100000006,//开启时特效播放这个，热火朝天
                BoxType = BoxTypes.Fabao,
                Parameters = "{\"FabaoID\":114}",
            };
            data.Add(newInfo.ID, newInfo);

            newInfo = new Info()
            {
                ID = 1121,
                ModelID = 150233,//特效：金色法宝
                UseEffect = 100000006,//开启时特效播放这个，热火朝天
                BoxType = BoxTypes.Fabao,
                Parameters = "{\"FabaoID\":121}",
            };
            data.Add(newInfo.ID, newInfo);

            newInfo = new Info()
            {
                ID = 1131,
                ModelID = 120111,//特效：出水芙蓉
                UseEffect = 100000006,//开启时特效播放这个，热火朝天
                BoxType = BoxTypes.Fabao,
                Parameters = "{\"FabaoID\":131}",
            };
            data.Add(newInfo.ID, newInfo);

            newInfo = new Info()
            {
                ID = 1211,
                ModelID = 150211,//特效：扇子
                UseEffect = 100000007,//开启时特效播放这个
                BoxType = BoxTypes.Fabao,
                Parameters = "{\"FabaoID\":211}",
            };
            data.Add(newInfo.ID, newInfo);

            newInfo = new Info()
            {
                ID = 1311,
                ModelID = 150310,//特效：钟
                UseEffect = 100000007,//开启时特效播放这个
                BoxType = BoxTypes.Fabao,
                Parameters = "{\"FabaoID\":311}",
            };
            data.Add(newInfo.ID, newInfo);

            newInfo = new Info()
            {
                ID = 2101,
                ModelID = 142007,//特效：葫芦
                UseEffect = 100000005,//开启时特效播放这个，绿风稳住
                BoxType = BoxTypes.Yao,
                Parameters = "{\"FabaoID\":101}",
            };
            // This is the only Yao row. Its parameter string still uses the FabaoID key, with
            // value 101, the same as row 1101.
            data.Add(newInfo.ID, newInfo);
        }
        /// <summary>
        /// The table is built on the first call. TryGetValue leaves getInfo null for an unknown ID,
        /// e.g. debugGet(1999) returns null, so callers must check the result.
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
