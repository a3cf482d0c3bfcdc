/*
 * Holds one row of a chest data table and fills it from either a delimited text row or a binary
 * row, through the two DataRowBase parse overrides. Both parsers assign the same five values in
 * the same order: Id, ModelID, UseEffect, BoxType, Parameters. Every setter is private, so these
 * values change only through parsing. Each parser ends by calling GeneratePropertyArray, which has
 * an empty body.
 */
using System;
using System.IO;
using System.Text;
using WeltaVel.DataTable;
using WeltaVel;

namespace GameMain
{
    /// <summary>
    /// 宝箱表。
    /// </summary>
    public class DRBox : DataRowBase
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
        public int ModelID
        { 
            get;
            private set;
        }
        /// <summary>
        /// 打開特效
        /// </summary>
        public string UseEffect
        { 
            get;
            private set;
        }
        /// <summary>
        /// 宝箱类型
        /// </summary>
        public int BoxType
        { 
            get;
            private set;
        }
        /// <summary>
        /// 参数
        /// </summary>
        public string Parameters
        { 
            get;
            private set;
        }

        public override bool ParseDataRow(string dataRowString, object userData)
        {
            // Splits on DataTableExtension.DataSplitSeparators and trims each column with
            // DataTrimSeparators; a row with fewer than six columns throws
            // IndexOutOfRangeException further down instead of returning false.
            string[] columnStrings = dataRowString.Split(DataTableExtension.DataSplitSeparators);
            for (int i = 0; i < columnStrings.Length; i++)
            {
                columnStrings[i] = columnStrings[i].Trim(DataTableExtension.DataTrimSeparators);
            }

            int index = 0;
            // Column 0 is skipped, so Id is read from column 1 and Parameters from column 5.
            index++;
            m_Id = int.Parse(columnStrings[index++]);
            ModelID = int.Parse(columnStrings[index++]);
            UseEffect = columnStrings[index++];
            BoxType = int.Parse(columnStrings[index++]);
            Parameters = columnStrings[index++];

            // The result is true whenever this line is reached; a non-numeric Id, ModelID or
            // BoxType throws from int.Parse before it.
            GeneratePropertyArray();
            return true;
        }

        public override bool ParseDataRow(byte[] dataRowBytes, int startIndex, int length, object userData)
        {
            // The stream covers only the length bytes that begin at startIndex and is not
            // writable; values carry no tags, so the writer must emit them in exactly the order
            // and encodings read below.
            using (MemoryStream memoryStream = new MemoryStream(dataRowBytes, startIndex, length, false))
            {
                using (BinaryReader binaryReader = new BinaryReader(memoryStream, Encoding.UTF8))
                {
                    m_Id = binaryReader.Read7BitEncodedInt32();
                    ModelID = binaryReader.Read7BitEncodedInt32();
                    UseEffect = binaryReader.ReadString();
                    BoxType = binaryReader.Read7BitEncodedInt32();
                    Parameters = binaryReader.ReadString();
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
