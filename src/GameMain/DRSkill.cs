/*
 * Holds one row of a skill data table. Two of its columns are JSON objects, which LitJson maps
 * into the nested M and E classes. The text parser and the binary parser read the same eight
 * values in the same order. In the binary form each JSON object travels as a plain string and is
 * decoded exactly as in the text form.
 */
using System;
using System.IO;
using System.Text;
using WeltaVel.DataTable;
using WeltaVel;

namespace GameMain
{
    /// <summary>
    /// 技能表。
    /// </summary>
    public class DRSkill : DataRowBase
    {
        /// <summary>
        /// Target type for the missile damage JSON; LitJson fills its public field from the
        /// matching key in that object.
        /// </summary>
        public class M
        {
            public int DmgType;
        }

        /// <summary>
        /// Target type for the effect damage JSON: damage type, time, range and maximum target
        /// count, each filled from the key of the same name.
        /// </summary>
        public class E
        {
            public int DmgType;
            public float Time;
            public int AtkRange;
            public int TargetMaxCount;
        }

        /// <summary>
        /// Backing value for Id; it stays 0 until a parse assigns it.
        /// </summary>
        private int m_Id = 0;

        public override int Id
        {
            get
            {
                return m_Id;
            }
        }

        /// <summary>
        /// 動作id
        /// </summary>
        public string ShowID
        {
            get;
            private set;
        }

        /// <summary>
        /// 飞弹伤害
        /// </summary>
        public M MissileDmgItem
        {
            get;
            private set;
        }

        /// <summary>
        /// 特效伤害
        /// </summary>
        public E EffectDmgItem
        {
            get;
            private set;
        }

        /// <summary>
        /// 技能攻击类型[0-物理,1-魔法,2-辅助(治疗|状态),,9999-固定数值]
        /// </summary>
        public int Atk
        {
            get;
            private set;
        }

        /// <summary>
        /// 技能目标类型 [0-攻击敌人,1-输出友君,2-治疗友军,3-libo(状态),專項目標]
        /// </summary>
        public int TargetType
        {
            get;
            private set;
        }

        /// <summary>
        /// 技能攻击目标数
        /// </summary>
        public int TargetCount
        {
            get;
            private set;
        }

        /// <summary>
        /// 技能目标搜索范围[-1-全体,["索敌",A,B,C]-范围索敌,... ]
        /// </summary>
        public int TargetRange
        {
            get;
            private set;
        }

        public override bool ParseDataRow(string dataRowString, object userData)
        {
            // Splitting happens before any JSON is decoded, so a JSON column that contains a split
            // separator is broken into several columns, and every later index shifts.
            string[] columnStrings = dataRowString.Split(DataTableExtension.DataSplitSeparators);
            for (int i = 0; i < columnStrings.Length; i++)
            {
                columnStrings[i] = columnStrings[i].Trim(DataTableExtension.DataTrimSeparators);
            }

            int index = 0;
            index++;
            // Column 0 is skipped; with Id at column 1, the row needs at least nine columns in
            // total.
            m_Id = int.Parse(columnStrings[index++]);
            ShowID = columnStrings[index++];
            // Malformed JSON in this column throws from JsonMapper.ToObject, so the row is not
            // returned as false.
            MissileDmgItem = LitJson.JsonMapper.ToObject<M>(columnStrings[index++]);
            EffectDmgItem = LitJson.JsonMapper.ToObject<E>(columnStrings[index++]);
            Atk = int.Parse(columnStrings[index++]);
            TargetType = int.Parse(columnStrings[index++]);
            TargetCount = int.Parse(columnStrings[index++]);
            // TargetRange is parsed as a plain int, so a column holding anything other than an
            // integer throws here.
            TargetRange = int.Parse(columnStrings[index++]);
            GeneratePropertyArray();

            return true;
        }

        public override bool ParseDataRow(byte[] dataRowBytes, int startIndex, int length, object userData)
        {
            using (MemoryStream memoryStream = new MemoryStream(dataRowBytes, startIndex, length, false))
            {
                using (BinaryReader binaryReader = new BinaryReader(memoryStream, Encoding.UTF8))
                {
                    m_Id = binaryReader.Read7BitEncodedInt32();
                    ShowID = binaryReader.ReadString();
                    // The JSON text is read as a length-prefixed UTF-8 string and then decoded the
                    // same way as the text column.
                    MissileDmgItem = LitJson.JsonMapper.ToObject<M>(binaryReader.ReadString());
                    EffectDmgItem = LitJson.JsonMapper.ToObject<E>(binaryReader.ReadString());
                    Atk = binaryReader.Read7BitEncodedInt32();
                    TargetType = binaryReader.Read7BitEncodedInt32();
                    TargetCount = binaryReader.Read7BitEncodedInt32();
                    TargetRange = binaryReader.Read7BitEncodedInt32();
                }
            }

            GeneratePropertyArray();
            return true;
        }

        private void GeneratePropertyArray()
        {
        }
    }
}
