/*
 * Static logging facade: Info discards its message, while Error and Assert both go to
 * Debug.LogError.
 */
using UnityEngine;

namespace WeltaVel
{
    public class Log : MonoBehaviour
    {
        public static void Info(string _str)
        {
        }

        public static void Error(string _str)
        {
            Debug.LogError(_str);
        }

        public static void Assert(string _str)
        {
            Debug.LogError(_str);
        }
    }

}
