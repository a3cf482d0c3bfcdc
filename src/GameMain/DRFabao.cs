/*
 * Holds one row of the fabao data table: a model id, a rotation value kept as raw text, a missile
 * id, an attack cooldown and a type. The text parser and the binary parser fill these five values
 * and Id in the same fixed order. Each parser then calls an empty GeneratePropertyArray and
 * returns true, so bad input shows up as an exception, not as a false result.
 */
using System;
using System.IO;
using System.Text;
using WeltaVel.DataTable;
using WeltaVel;

namespace GameMain
{
    /// <summary>
    /// 法宝表。
    /// </summary>
    public class DRFabao : DataRowBase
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
        /// 法宝出手绕x旋转
        /// </summary>
        public string OffsetRotateX
        { 
            get;
            private set;
        }
        /// <summary>
        /// MissileID
        /// </summary>
        public int MissileID
        { 
            get;
            private set;
        }
        /// <summary>
        /// 出手CD
        /// </summary>
        public float AtkCD
        { 
            get;
            private set;
        }
        /// <summary>
        /// 法宝类型
        /// </summary>
        public int Type
        { 
            get;
            private set;
        }

        public override bool ParseDataRow(string dataRowString, object userData)
        {
            // Each column is trimmed after the split; the row needs at least seven columns because
            // column 0 is skipped and six values follow.
            string[] columnStrings = dataRowString.Split(DataTableExtension.DataSplitSeparators);
            for (int i = 0; i < columnStrings.Length; i++)
            {
                columnStrings[i] = columnStrings[i].Trim(DataTableExtension.DataTrimSeparators);
            }

            int index = 0;
            index++;
            m_Id = int.Parse(columnStrings[index++]);
            ModelID = int.Parse(columnStrings[index++]);
            // OffsetRotateX is kept as the raw column text and is not converted to a number here.
            OffsetRotateX = columnStrings[index++];
            MissileID = int.Parse(columnStrings[index++]);
            // float.Parse uses the current culture's number format, so the AtkCD column must be
            // written in that format or it throws.
            AtkCD = float.Parse(columnStrings[index++]);
            Type = int.Parse(columnStrings[index++]);

            GeneratePropertyArray();
            return true;
        }

        public override bool ParseDataRow(byte[] dataRowBytes, int startIndex, int length, object userData)
        {
            // Reads only the given slice of dataRowBytes; field order and encodings must match the
            // writer, with no tags or lengths between fields apart from the string prefixes.
            using (MemoryStream memoryStream = new MemoryStream(dataRowBytes, startIndex, length, false))
            {
                using (BinaryReader binaryReader = new BinaryReader(memoryStream, Encoding.UTF8))
                {
                    m_Id = binaryReader.Read7BitEncodedInt32();
                    ModelID = binaryReader.Read7BitEncodedInt32();
                    OffsetRotateX = binaryReader.ReadString();
                    MissileID = binaryReader.Read7BitEncodedInt32();
                    // AtkCD is read as a fixed 4-byte single, while the integer columns around it
                    // use the variable-length 7-bit form.
                    AtkCD = binaryReader.ReadSingle();
                    Type = binaryReader.Read7BitEncodedInt32();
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
