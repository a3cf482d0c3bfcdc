/*
 * Three static helpers. Text wraps string.Format. Asset builds Resources paths by putting a folder
 * prefix before a name, so GetEffectAsset("Hit") gives "Effect/Hit". Math computes facing
 * rotations, flat distances and directions, mostly as Vector3 extension methods.
 */
using UnityEngine;

namespace Utility
{
    /// <summary>
    /// 字符串工具
    /// </summary>
    public static class Text
    {
        public static string Format(string format, object arg0)
        {
            return string.Format(format, arg0);
        }

        public static string Format(string format, object arg0, object arg1)
        {
            return string.Format(format, arg0, arg1);
        }

        public static string Format(string format, object arg0, object arg1, object arg2)
        {
            return string.Format(format, arg0, arg1, arg2);
        }
    }

    /// <summary>
    /// Resources 下的资源路径，不带扩展名
    /// </summary>
    public static class Asset
    {
        /// <summary>
        /// The paths carry no extension, as Resources.Load expects. A null name formats as empty,
        /// giving "Model/".
        /// </summary>
        public static string GetModelAsset(string _name)
        {
            return Text.Format("Model/{0}", _name);
        }

        public static string GetModelDeadAsset(string _name)
        {
            return Text.Format("ModelDead/{0}", _name);
        }

        public static string GetEffectAsset(string _name)
        {
            return Text.Format("Effect/{0}", _name);
        }

        public static string GetMissileAsset(string _name)
        {
            return Text.Format("Missile/{0}", _name);
        }

        public static string GetSpriteAsset(string _name)
        {
            return Text.Format("Sprite/{0}", _name);
        }

        public static string GetCtrlAsset(string _name)
        {
            return Text.Format("Ctrl/{0}", _name);
        }
    }

    /// <summary>
    /// 位置与朝向计算
    /// </summary>
    public static class Math
    {
        /// <summary>
        /// 从 _from 看向 _to 的朝向
        /// </summary>
        public static Quaternion Lookat(Vector3 _from, Vector3 _to)
        {
            // Uses the full 3D direction, so a target above or below tilts the rotation.
            return Quaternion.LookRotation(_to - _from);
        }

        /// <summary>
        /// 忽略高度，只转水平朝向
        /// </summary>
        public static Quaternion Lookat_IgnoreHeight(this Vector3 _from, Vector3 _to)
        {
            // Zeroing y keeps only the turn about the vertical axis; from (0,5,0) to (3,0,4) faces
            // along (3,0,4). Points sharing x and z give a zero vector, and Unity then returns the
            // identity rotation.
            return Quaternion.LookRotation(new Vector3(_to.x - _from.x, 0, _to.z - _from.z));
        }

        /// <summary>
        /// 忽略高度的距离
        /// </summary>
        public static float Distance_IgnoreHeight(this Vector3 _from, Vector3 _to)
        {
            // Measures distance on the XZ plane, so (0,10,0) to (3,0,4) gives 5 and the height
            // difference of 10 is ignored.
            return Vector2.Distance(new Vector2(_from.x, _from.z), new Vector2(_to.x, _to.z));
        }

        /// <summary>
        /// 从 _from 指向 _to 的单位向量
        /// </summary>
        public static Vector3 Normalized(this Vector3 _from, Vector3 _to)
        {
            // Equal points give a zero vector, which Unity normalizes to zero rather than a unit
            // vector.
            return (_to - _from).normalized;
        }
    }
}

namespace Utility.Json
{
    /// <summary>
    /// JSON 辅助器接口
    /// </summary>
    public interface IJsonHelper
    {
        string ToJson(object obj);

        T ToLitObject<T>(string json);

        object ToObject(System.Type objectType, string json);
    }
}
