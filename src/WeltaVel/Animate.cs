namespace WeltaVel
{
    /// <summary>
    /// 动画机 State 参数的取值
    /// </summary>
    public enum Animate
    {
        Stand = 0,
        Run = 1,
        Die = 2,
    }

    public class BaseAnimator
    {
        /// <summary>
        /// 技能动作用 Level3，与 Animate 的状态不重合
        /// </summary>
        public enum PriorityLevel
        {
            Level3 = 3,
        }
    }

    public class T_ActionSkill
    {
        /// <summary>
        /// 伤害范围类型：1 圆形，2 扇形，3 矩形（用 RangeBreadth）
        /// </summary>
        public enum RangeTypes
        {
            Circle = 1,
            Sector = 2,
            Rect = 3,
        }
    }
}
