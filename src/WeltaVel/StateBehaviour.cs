/*
 * Base class for a unit whose behaviour runs through named state actions. Init stores the CCS data
 * and builds the collider, animator and body parts, then enters the stand state. Each frame,
 * Update clears the motion buffer, lets the base state machine run so actions can add to it
 * through the FrameMove methods, then hands the total to ApplyMove. Position comes from the root
 * transform, while facing is read from and written to the Body transform, so members that touch
 * Body need Init to have run first.
 */
using DesignPattern;
using static EntityData;
using System.Collections.Generic;
using UnityEngine;
using Utility;

namespace WeltaVel
{
    /// <summary>
    /// 游戏中活动的单位基类
    /// </summary>
    public class StateBehaviour : StateAction
    {
        /// <summary>
        /// Source of death, selectability and move-speed values; set by Init and replaced by
        /// ChangeCCS.
        /// </summary>
        public CCS CCS;

        public PartColdr Coldr;

        public PartBody Body;

        public PartAnimator Anim;

        /// <summary>
        /// 单位位置
        /// </summary>
        public Vector3 Position => transform.position;

        /// <summary>
        /// 单位朝向
        /// </summary>
        public Quaternion Rotation => Body.transform.rotation;

        /// <summary>
        /// 旋转速度
        /// </summary>
        protected const float fRotateSpeed = 5f;

        /// <summary>
        /// 移动速度
        /// 移动按帧走，非力学控制
        /// </summary>
        protected Vector3 vecMotion = Vector3.zero;

        /// <summary>
        /// 是否重力生效
        /// 自己不控制的，需要重力，不然单位穿透地面掉下去了
        /// </summary>
        protected bool useGravity = false;

        #region 外部接口

        /// <summary>
        /// CCS must be assigned before OnCreat, since the parts built there get this unit and may
        /// read its data.
        /// </summary>
        public void Init(CCS _ccs)
        {
            CCS = _ccs;
            OnCreat();
        }

        /// <summary>
        /// Only the data is swapped and the body model refreshed; the parts and the current state
        /// are kept.
        /// </summary>
        public void ChangeCCS(CCS _ccs)
        {
            CCS = _ccs;

            OnChangeCCS();
        }

        /// <summary>
        /// Body is a separate object created in OnCreat, so it needs its own call; the two calls
        /// pass different flags.
        /// </summary>
        public void SetLayer(int _layer)
        {
            transform.SetLayer(_layer, false);
            Body.transform.SetLayer(_layer,true);
        }

        #region CCS

        /// <summary>
        /// 是否死亡
        /// </summary>
        /// <returns></returns>
        public bool IsDie()
        {
            return CCS.IsDead;
        }

        /// <summary>
        /// 是否可选中
        /// </summary>
        /// <returns></returns>
        public bool IsCanSelect()
        {
            return CCS.IsCanSelect;
        }

        /// <summary>
        /// 是否可移动
        /// </summary>
        /// <returns></returns>
        public bool IsCanMove()
        {
            if (IsDie())
                return false;
            // Speed is base times bonus, so a bonus of 0 stops movement even with a base of 3.
            if (GetMoveSpeed() == 0)
                return false;
            return true;
        }

        /// <summary>
        /// 是否可动作技能技能
        /// </summary>
        public bool IsCanSkill()
        {
            if (IsDie())
                return false;

            return true;
        }

        /// <summary>
        /// 获取当前移动速度
        /// </summary>
        public float GetMoveSpeed()
        {
            return CCS.MoveSPBase * CCS.MoveSPUp;
        }

        #endregion

        /// <summary>
        /// 获取阴影缩放比
        /// </summary>
        /// <returns></returns>
        public virtual float GetShadowScale()
        {
            return 1f;
        }

        #endregion

        #region Monobehaviour

        protected virtual void OnCreat()
        {
            // Collider, animator and body are built in this order, and the stand state is entered
            // only after all three exist.
            Coldr = new GameObject("PartColdr").AddComponent<PartColdr>();
            Coldr.Init(this);

            Anim = new PartAnimator();
            Anim.Init(this);

            Body = new GameObject("PartBody").AddComponent<PartBody>();
            Body.Init(this);

            Do_Stand();
        }

        protected virtual void OnChangeCCS()
        {
            Body.ChangeModel();
        }

        /// <summary>
        /// 每帧更新
        /// </summary>
        protected override void Update()
        {
            // The buffer is cleared before the state machine runs so each frame's motion holds
            // only this frame's requests.
            vecMotion = Vector3.zero;

            //动画移动的玩家，动画更新移动
            base.Update();

            //计算最终移动
            ApplyMove();
        }

        /// <summary>
        /// 模型销毁
        /// </summary>
        protected override void OnDestroy()
        {
            // The body model is removed after the base cleanup has run.
            base.OnDestroy();

            Body.DestroyModel();
        }

        #endregion

        #region PartBody

        /// <summary>
        /// 获取当前绑定点
        /// </summary>
        public virtual PartBody.Parts GetBindPart(CCS.ModelType _modelType)
        {
            // Weapon models bind to the right-hand point; every other model type binds to the
            // center point.
            if (_modelType == CCS.ModelType.Weapon)
                return PartBody.Parts.Wuqi_R;
            return PartBody.Parts.ECenter;
        }

        /// <summary>
        /// 某个模型被替换时
        /// </summary>
        public virtual void OnChangeModel(CCS.ModelType _modelType)
        {
        }

        #endregion

        #region Action

        protected override XActionBase NewState(string _stateName)
        {
            // Each state name is turned into an action bound to this unit.
            return XActionFactory.NewAction(_stateName, this);
        }

        #endregion

        #region 移动

        /// <summary>
        /// 最终移动位置写下
        /// </summary>
        protected virtual void ApplyMove()
        {
        }

        /// <summary>
        /// 是否重力生效
        /// 自己不控制的，需要重力，不然单位穿透地面掉下去了
        /// </summary>
        public void SetUseGravity(bool _use)
        {
            // Only stores the flag; ApplyMove overrides decide what it does.
            useGravity = _use;
        }

        /// <summary>
        /// 直接置于某个状态
        /// </summary>
        /// <param name="_Pos"></param>
        /// <param name="_R"></param>
        public void SetTransform(Vector3 _Pos, float _R)
        {
            // Position goes on the root, and yaw alone goes on Body.
            transform.position = _Pos;
            Body.transform.rotation = Quaternion.Euler(0, _R, 0);
        }

        /// <summary>
        /// 朝目标点移动
        /// </summary>
        public bool FrameMoveToPostion(Vector3 _postion, float _speed)
        {
            //到达目的地
            //剩余距离小于指定移动距离，就在目标位置切停
            if (Vector3.Distance(transform.position, _postion) <= _speed * Time.deltaTime)
            {
                //忽略高度
                transform.position = new Vector3(_postion.x, transform.position.y, _postion.z);
                // With speed 5 and deltaTime 0.02 the step is 0.1, so a distance of 0.08 snaps
                // onto the target's x and z, keeps the current height and reports arrival. The
                // check uses full 3D distance.
                return true;
            }
            else
            {
                //朝目标方向移动
                vecMotion += (transform.position.Normalized(_postion) * _speed * Time.deltaTime);
                // The step is only added to the buffer, so the transform moves when ApplyMove
                // runs, and the caller keeps calling until true.
                return false;
            }
        }

        /// <summary>
        /// 朝目标方向移动
        /// 不走导航，方向直走
        /// 不走寻路，方向前进，强制走法
        /// </summary>
        public void FrameMoveToDirectionY(float _dir, float _speed)
        {
            // Yaw in degrees becomes a rotation about the vertical axis.
            FrameMoveToDirection(Quaternion.Euler(0, _dir, 0), _speed);
        }

        /// <summary>
        /// 朝目标方向移动
        /// 不走导航，方向直走
        /// 不走寻路，方向前进，强制走法
        /// </summary>
        public void FrameMoveToDirection(Quaternion _dir, float _speed)
        {
            if (_speed == 0)
                return;
            // Local forward is rotated by the direction and scaled by this frame's step; repeated
            // calls in one frame add up.
            vecMotion += (_dir * Vector3.forward * _speed * Time.deltaTime);
        }

        #endregion

        #region 单位转向

        /// <summary>
        /// 直接朝向某个方向
        /// </summary>
        public void SetRotateToY(float _rotateY)
        {
            SetRotateToQuaternion(Quaternion.Euler(0, _rotateY, 0));
        }

        /// <summary>
        /// 直接朝向某个方向
        /// </summary>
        public void SetRotateToQuaternion(Quaternion _targetRotation)
        {
            Body.transform.rotation = _targetRotation;
        }

        /// <summary>
        /// 直接朝向位置
        /// </summary>
        public void SetFacetoPostion(Vector3 _toPostion)
        {
            // Facing only changes when the target is more than 0.1 away on the ground plane, so a
            // target on or next to the body leaves the facing as it is.
            if (Body.transform.position.Distance_IgnoreHeight(_toPostion) > 0.1f)
            {
                SetRotateToQuaternion(Body.transform.position.Lookat_IgnoreHeight(_toPostion));
            }
        }

        /// <summary>
        /// 逐帧朝向位置
        /// </summary>
        public void FrameFaceToPostion(Vector3 _toPostion)
        {
            FrameRotateToQuaternion(Body.transform.position.Lookat_IgnoreHeight(_toPostion));
        }

        /// <summary>
        /// 逐帧朝向方向
        /// </summary>
        public void FrameRotateToQuaternion(Quaternion _targetRotate)
        {
            // With a smoothed frame time of 0.02, t is 0.1, so each frame covers a tenth of the
            // remaining angle and closes in without overshooting.
            Body.transform.rotation =
                Quaternion.Slerp(Body.transform.rotation, _targetRotate, fRotateSpeed * Time.smoothDeltaTime);
        }

        #endregion

        #region 状态

        public void Do_Skill(int _skillID,
            Vector3 _fromPos, float _fromRotateY,
            List<StateBehaviour> _toTargets, List<Vector3> _toPostions, float _toRotateY)
        {
            // The skill action gets its arguments as a positional object array, so any change to
            // this order or these types must be matched where the action reads them.
            DoAction("skill", new object[] { _skillID, _fromPos, _fromRotateY, _toTargets, _toPostions, _toRotateY });
        }

        public void Do_Kill(bool _playAnim, Vector3 _hitPos)
        {
            // Arguments are passed to the kill action in this order: whether to play the
            // animation, then the hit position.
            DoAction("kill", new object[] { _playAnim, _hitPos });
        }

        #endregion
    }
}
