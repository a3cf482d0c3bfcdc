/*
 * Holds one row of a missile data table and fills it from either a split text row or a binary row.
 * Both parsers set Id, ModelID, SlerpTime, MoveSpeed and HitWaitTime in that order. The setters
 * are private, so a row can only change by being parsed again.
 */
using System;
using System.IO;
using System.Text;
using WeltaVel.DataTable;
using WeltaVel;

namespace GameMain
{
    /// <summary>
    /// 飞弹表
    /// </summary>
    public class DRMissile : DataRowBase
    {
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
        /// 模型ID
        /// </summary>
        public string ModelID
        { 
            get;
            private set;
        }
        /// <summary>
        /// 方向转动时间
        /// </summary>
        public int SlerpTime
        { 
            get;
            private set;
        }
        /// <summary>
        /// 移动速度
        /// </summary>
        public int MoveSpeed
        { 
            get;
            private set;
        }
        /// <summary>
        /// 命中时间
        /// </summary>
        public float HitWaitTime
        { 
            get;
            private set;
        }

        public override bool ParseDataRow(string dataRowString, object userData)
        {
            // The row needs at least six columns after splitting, because column 0 is skipped and
            // five values follow; fewer columns throws IndexOutOfRangeException.
            string[] columnStrings = dataRowString.Split(DataTableExtension.DataSplitSeparators);
            for (int i = 0; i < columnStrings.Length; i++)
            {
                columnStrings[i] = columnStrings[i].Trim(DataTableExtension.DataTrimSeparators);
            }

            int index = 0;
            index++;
            m_Id = int.Parse(columnStrings[index++]);
            // Unlike the chest and fabao rows, ModelID here is a string, copied from the column
            // without conversion.
            ModelID = columnStrings[index++];
            SlerpTime = int.Parse(columnStrings[index++]);
            MoveSpeed = int.Parse(columnStrings[index++]);
            // float.Parse follows the current culture, so the decimal separator in this column
            // must match it.
            HitWaitTime = float.Parse(columnStrings[index++]);
            GeneratePropertyArray();
            return true;
        }

        public override bool ParseDataRow(byte[] dataRowBytes, int startIndex, int length, object userData)
        {
            // The binary slice must hold the values in exactly this order: three 7-bit ints around
            // a length-prefixed UTF-8 string, then a 4-byte float.
            using (MemoryStream memoryStream = new MemoryStream(dataRowBytes, startIndex, length, false))
            {
                using (BinaryReader binaryReader = new BinaryReader(memoryStream, Encoding.UTF8))
                {
                    m_Id = binaryReader.Read7BitEncodedInt32();
                    ModelID = binaryReader.ReadString();
                    SlerpTime = binaryReader.Read7BitEncodedInt32();
                    MoveSpeed = binaryReader.Read7BitEncodedInt32();
                    HitWaitTime = binaryReader.ReadSingle();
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
