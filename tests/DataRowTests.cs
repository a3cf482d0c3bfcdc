/*
 * Checks that every DR row type reads the same values from a quoted tab-separated line and from a
 * binary buffer. Rows lists the cells for each type. Cell turns both the expected values and the
 * parsed property values into comparable strings. Fields reads a row's declared public properties
 * in metadata-token order, so each entry in Rows must list its cells in the order the properties
 * are declared.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using GameMain;
using WeltaVel;
using Xunit;

/// <summary>Job 12: every DR* class reads a row from tab-separated text and from binary alike.</summary>
public class DataRowTests
{
    /// <summary>One row per class: the cells in column order (int, float or string; JSON cells are strings).</summary>
    public static TheoryData<Type, object[]> Rows => new TheoryData<Type, object[]>
    {
        { typeof(DRBox), new object[] { 1121, 150211, "110101001", 1, "1121;2" } },
        { typeof(DRFabao), new object[] { 1121, 150230, "0,90,0", 150230, 1.5f, 2 } },
        { typeof(DRMissile), new object[] { 150211, "150211", 3, 20, 0.25f } },
        { typeof(DRMonster), new object[] { 140998, 2, 1.3f, 3, "140998", 20000, 200, 10, 5, 8, "14099803,14099802" } },
        { typeof(DRSkill), new object[] { 14099801, "1409980", "{\"DmgType\":1}",
            "{\"DmgType\":1,\"Time\":1.5,\"AtkRange\":8,\"TargetMaxCount\":-1}", 0, 0, 3, -1 } },
        { typeof(DRSkillShow), new object[] { 1409980, 1, 2.5f, "[{\"AnimID\":3,\"Time\":0,\"Speed\":1},{\"AnimID\":1,\"Time\":1.5,\"Speed\":2}]",
            "[{\"EffectID\":\"104\",\"MissileID\":\"150211\",\"Time\":0.5,\"isTerget\":1,\"StartBody\":2}]" } },
    };

    /// <summary>
    /// Floats use round-trip format with the invariant culture, so 1.5f becomes "1.5" on any
    /// machine. Ints and strings convert plainly; any other value, such as a parsed JSON object,
    /// goes through LitJson.
    /// </summary>
    static string Cell(object value) => value is float f ? f.ToString("R", CultureInfo.InvariantCulture)
        : value is int || value is string ? Convert.ToString(value, CultureInfo.InvariantCulture) : LitJson.JsonMapper.ToJson(value);

    /// <summary>The row's public fields in declaration order, as cells.</summary>
    static string[] Fields(DataRowBase row) => row.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
        .OrderBy(p => p.MetadataToken).Select(p => Cell(p.GetValue(row))).ToArray();

    [Theory, MemberData(nameof(Rows))]
    public void ParsesATabSeparatedTextRowWithQuotedCells(Type type, object[] cells)
    {
        World.Reset();
        // The leading # fills the first column ahead of the data. Each cell is wrapped in double
        // quotes, so the parser must strip them for the comparison to pass.
        string text = "#\t" + string.Join("\t", cells.Select(c => "\"" + Cell(c) + "\""));
        var row = (DataRowBase)Activator.CreateInstance(type);

        Assert.True(row.ParseDataRow(text, null));
        Assert.Equal(cells.Select(Cell), Fields(row));
    }

    [Theory, MemberData(nameof(Rows))]
    public void ParsesTheSameRowInBinary(Type type, object[] cells)
    {
        World.Reset();
        var stream = new MemoryStream();
        var writer = new BinaryWriter(stream, Encoding.UTF8);
        writer.Write(new byte[] { 0xEE, 0xEE, 0xEE });   // the row starts past other rows
        foreach (object cell in cells)
        {
            // Ints are written 7-bit encoded and strings length-prefixed, so the reader must
            // decode the same way; floats take four plain bytes.
            if (cell is int i) writer.Write7BitEncodedInt(i);
            else if (cell is float f) writer.Write(f);
            else writer.Write((string)cell);
        }
        writer.Flush();
        var row = (DataRowBase)Activator.CreateInstance(type);

        // Offset 3 and the length minus 3 skip the three leading bytes, so the parser must honour
        // the offset rather than read from zero.
        Assert.True(row.ParseDataRow(stream.ToArray(), 3, (int)stream.Length - 3, null));
        Assert.Equal(cells.Select(Cell), Fields(row));
    }
}
