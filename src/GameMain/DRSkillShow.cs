/*
 * Holds one row of a skill presentation table: an end type, an end time, and two trigger lists
 * stored as JSON arrays. LitJson decodes these arrays into lists of the nested A and E classes.
 * The text parser and the binary parser follow the same order, and in the binary form each JSON
 * array is read as a string first.
 */
using System;
using System.IO;
using System.Text;
using WeltaVel.DataTable;
using WeltaVel;
using System.Collections.Generic;

namespace GameMain
{
    /// <summary>
    /// 技能表现表
    /// </summary>
    public class DRSkillShow : DataRowBase
    {
        /// <summary>
        /// Element type of the ListAnim JSON array; each object's AnimID, Time and Speed keys fill
        /// these fields, and Speed here is an int.
        /// </summary>
        public class A
        {
            public int AnimID;
            public float Time;
            public int Speed;
        }

        /// <summary>
        /// Element type of the ListEffect JSON array; EffectID and MissileID are strings in this
        /// table, and isTerget is an int.
        /// </summary>
        public class E
        {
            public string EffectID;
            public string MissileID;
            public float Time;
            public int isTerget;
            public int StartBody;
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
        /// 结束类型
        /// </summary>
        public int EndType
        {
            get;
            private set;
        }

        /// <summary>
        /// 结束时间
        /// </summary>
        public float EndTime
        {
            get;
            private set;
        }

        /// <summary>
        /// 动作触发列表
        /// </summary>
        public List<A> ListAnim
        {
            get;
            private set;
        }

        /// <summary>
        /// 特效，飞弹触发列表
        /// </summary>
        public List<E> ListEffect
        {
            get;
            private set;
        }

        public override bool ParseDataRow(string dataRowString, object userData)
        {
            // Both list columns are JSON arrays, so they must avoid the split separators, or the
            // split cuts them into several columns.
            string[] columnStrings = dataRowString.Split(DataTableExtension.DataSplitSeparators);
            for (int i = 0; i < columnStrings.Length; i++)
            {
                columnStrings[i] = columnStrings[i].Trim(DataTableExtension.DataTrimSeparators);
            }

            int index = 0;
            // Column 0 is skipped; the row needs at least six columns, with the two JSON arrays in
            // columns 4 and 5.
            index++;
            m_Id = int.Parse(columnStrings[index++]);
            EndType = int.Parse(columnStrings[index++]);
            // float.Parse uses the current culture, so EndTime must be written with that culture's
            // decimal separator.
            EndTime = float.Parse(columnStrings[index++]);
            // Malformed JSON here throws from JsonMapper.ToObject, not a false result.
            ListAnim = LitJson.JsonMapper.ToObject<List<A>>(columnStrings[index++]);
            ListEffect = LitJson.JsonMapper.ToObject<List<E>>(columnStrings[index++]);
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
                    EndType = binaryReader.Read7BitEncodedInt32();
                    EndTime = binaryReader.ReadSingle();
                    // Each list is read as a length-prefixed UTF-8 string and then decoded as a
                    // JSON array, in the same order as the text columns.
                    ListAnim = LitJson.JsonMapper.ToObject<List<A>>(binaryReader.ReadString());
                    ListEffect = LitJson.JsonMapper.ToObject<List<E>>(binaryReader.ReadString());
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
