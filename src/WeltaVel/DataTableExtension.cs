/*
 * Separator arrays for splitting table rows on tabs and trimming double quotes from cells.
 */
namespace WeltaVel.DataTable
{
    /// <summary>
    /// 数据表行的分列与修剪字符：列以 Tab 分隔（JSON 单元格里有逗号），单元格去掉两端引号
    /// </summary>
    public static class DataTableExtension
    {
        public static readonly char[] DataSplitSeparators = new char[] { '\t' };

        public static readonly char[] DataTrimSeparators = new char[] { '\"' };
    }
}
