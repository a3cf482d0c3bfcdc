/*
 * Base for one row of a configuration table. Subclasses expose the row's integer key and override
 * whichever parse overload matches their source, either text or a byte range. The default
 * overloads log a warning and return false, so a loader that calls an overload the row type does
 * not override gets a failed parse rather than an exception.
 */
using UnityEngine;

namespace WeltaVel
{
    public abstract class DataRowBase
    {
        /// <summary>
        /// 获取行配置表主键
        /// </summary>
        public abstract int Id
        {
            get;
        }

        /// <summary>
        /// 解析行配置表。
        /// </summary>
        /// <param name="dataRowString">要解析的行配置表。</param>
        /// <param name="userData">用户自定义数据。</param>
        /// <returns>是否解析行配置表成功。</returns>
        public virtual bool ParseDataRow(string dataRowString, object userData)
        {
            Debug.LogWarning("Not implemented ParseDataRow(string dataRowString, object userData).");
            return false;
        }

        /// <summary>
        /// 解析行配置表。
        /// </summary>
        /// <param name="dataRowBytes">包含行配置表数据的字节缓冲区。</param>
        /// <param name="startIndex">字节缓冲区的起始位置。</param>
        /// <param name="length">字节缓冲区的长度。</param>
        /// <param name="userData">用户自定义数据。</param>
        /// <returns>是否解析行配置表成功。</returns>
        public virtual bool ParseDataRow(byte[] dataRowBytes, int startIndex, int length, object userData)
        {
            Debug.LogWarning("Not implemented ParseDataRow(byte[] dataRowBytes, int startIndex, int length, object userData).");
            return false;
        }
    }
}
