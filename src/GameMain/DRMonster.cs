/*
 * Holds one row of a monster data table: camp, scale, move speed, body model, HP, attack, defence,
 * patrol and alert radii, and a skill list kept as raw text. The text parser and the binary parser
 * fill the same eleven values, Id included, in the same order. Both then call an empty
 * GeneratePropertyArray and return true, so malformed input surfaces as an exception.
 */
using System;
using System.IO;
using System.Text;
using WeltaVel.DataTable;
using WeltaVel;

namespace GameMain
{
	/// <summary>
	/// 怪物表。
	/// </summary>
	public class DRMonster : DataRowBase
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
		/// 阵營
		/// </summary>
		public int Camp
		{ 
			get;
			private set;
		}
		/// <summary>
		/// 缩放
		/// </summary>
		public float Zoom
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
		/// 模型-body
		/// </summary>
		public string Model_Body
		{ 
			get;
			private set;
		}
		/// <summary>
		/// HP上限
		/// </summary>
		public int HP
		{ 
			get;
			private set;
		}
		/// <summary>
		/// 攻击
		/// </summary>
		public int Atk
		{ 
			get;
			private set;
		}
		/// <summary>
		/// 防御百分比
		/// </summary>
		public int Def
		{ 
			get;
			private set;
		}
		/// <summary>
		/// 巡逻范围半径
		/// </summary>
		public int PatrolRange
		{ 
			get;
			private set;
		}
		/// <summary>
		/// 警戒范围半径
		/// </summary>
		public int FieldRange
		{ 
			get;
			private set;
		}
        /// <summary>
        /// 技能列表
        /// </summary>
        public string SkillList
        {
            get;
            private set;
        }

        public override bool ParseDataRow(string dataRowString, object userData)
		{
			// After splitting and trimming, the row needs at least twelve columns: column 0 is
			// skipped, column 1 is Id and column 11 is SkillList.
			string[] columnStrings = dataRowString.Split(DataTableExtension.DataSplitSeparators);
			for (int i = 0; i < columnStrings.Length; i++)
			{
				columnStrings[i] = columnStrings[i].Trim(DataTableExtension.DataTrimSeparators);
			}

			int index = 0;
			index++;
			m_Id = int.Parse(columnStrings[index++]);
			Camp = int.Parse(columnStrings[index++]);
			// Zoom goes through float.Parse with the current culture, so its text must use that
			// culture's decimal separator.
			Zoom = float.Parse(columnStrings[index++]);
			MoveSpeed = int.Parse(columnStrings[index++]);
			Model_Body = columnStrings[index++];
			HP = int.Parse(columnStrings[index++]);
			Atk = int.Parse(columnStrings[index++]);
			Def = int.Parse(columnStrings[index++]);
			PatrolRange = int.Parse(columnStrings[index++]);
			FieldRange = int.Parse(columnStrings[index++]);
            // SkillList is stored as the whole column string; it is not split into separate skills
            // here.
            SkillList = columnStrings[index++];

			GeneratePropertyArray();
			return true;
		}

		public override bool ParseDataRow(byte[] dataRowBytes, int startIndex, int length, object userData)
		{
			// Reads only the given slice, without tags between fields; the two strings, Model_Body
			// and SkillList, are length-prefixed UTF-8, Zoom is a 4-byte single and the other
			// values are 7-bit ints.
			using (MemoryStream memoryStream = new MemoryStream(dataRowBytes, startIndex, length, false))
			{
				using (BinaryReader binaryReader = new BinaryReader(memoryStream, Encoding.UTF8))
				{
					m_Id = binaryReader.Read7BitEncodedInt32();
					Camp = binaryReader.Read7BitEncodedInt32();
					Zoom = binaryReader.ReadSingle();
					MoveSpeed = binaryReader.Read7BitEncodedInt32();
					Model_Body = binaryReader.ReadString();
					HP = binaryReader.Read7BitEncodedInt32();
					Atk = binaryReader.Read7BitEncodedInt32();
					Def = binaryReader.Read7BitEncodedInt32();
					PatrolRange = binaryReader.Read7BitEncodedInt32();
					FieldRange = binaryReader.Read7BitEncodedInt32();
                    // The last value read; any bytes left in the slice after it are ignored.
                    SkillList = binaryReader.ReadString();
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
