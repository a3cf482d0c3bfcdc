/*
 * Enumerates anti-addiction limit reasons as integer codes, with zero meaning no limit and one to
 * five naming specific limits.
 */
using UnityEngine;

namespace FenvaDex.Union
{
    public enum LGAntiAddictionLimitType
    {
        /// <summary>
        /// Zero is also the default value of any unset field of this enum.
        /// </summary>
        LGAntiAddictionLimitTypeNone = 0,
        /**
         * 本日剩余游玩时间已经用完
         */
        LGAntiAddictionLimitTypeTimeUsed = 1,

        /**
         * 本次超过时段，无法游戏
         */
        LGAntiAddictionLimitTypeInLimitDuration = 2,

        /**
         * 游客模式本次游玩已到限额
         */
        LGAntiAddictionLimitTypeGuestRecreate = 3,

        /**
         * 游客模式累计试玩时长已经用完
         */
        LGAntiAddictionLimitTypeGuestExperenceTimeUsed = 4,

        /**
         * 防沉迷预提醒
         */
        LGAntiAddictionLimitTypePreReminder = 5
    }
}
