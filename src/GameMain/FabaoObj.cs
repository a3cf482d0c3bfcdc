/*
 * Base behaviour for a fabao held by an entity. Init binds the owner, pool model, table row and
 * home parent, and builds one DamageItem that is reused for every hit; OnInit then lets a subclass
 * set AtkTimeMax. The owner is expected to call CheckAtk every frame. CheckAtk advances AtkTimer
 * and drives the OnAtkStart, OnAtkUpdate and OnAtkFinish hooks, with IsAtking separating idle from
 * attacking. While AtkDone is false, an attack starts as soon as a target exists and ends as soon
 * as none does, ignoring the timers.
 */
using WeltaVel;
using Utility;
using UnityEngine;
using UnityEngine.Events;

namespace GameMain
{
    /// <summary>
    /// 法宝实体基类
    /// </summary>
    public class FabaoObj : MonoBehaviour
    {
        public DTFabao.Info Table;

        public PoolModel PoolModel;
        Transform ParentTrans;
        Vector3 StartPostion;
        Quaternion StartRotation;
        /// <summary>
        /// 拥有者的实体
        /// </summary>
        protected StateBehaviour PlayerSB;

        /// <summary>
        /// 是否在攻击过程中
        /// </summary>
        bool IsAtking;
        /// <summary>
        /// 攻击计时器
        /// </summary>
        protected float AtkTimer;
        /// <summary>
        /// 攻击最大时间
        /// </summary>
        protected float AtkTimeMax;

        /// <summary>
        /// 伤害计算
        /// </summary>
        protected DamageItem ATKDmg;

        //攻击完成
        protected bool AtkDone = true;

        /// <summary>
        /// Backing field for AtkParentTrans; it is static, so one node is shared by every fabao.
        /// </summary>
        static Transform _atkParentTrans;
        /// <summary>
        /// 攻击的时候临时父节点
        /// </summary>
        protected static Transform AtkParentTrans
        {
            get
            {
                // Created lazily on first read. Unity's null check also treats a destroyed node as
                // null, so a new node is made after the old one is destroyed.
                if (_atkParentTrans == null)
                {
                    _atkParentTrans = new GameObject("AtkParentTransform").transform;
                }
                return _atkParentTrans;
            }
        }

        /// <summary>
        /// Must run before CheckAtk, since ATKDmg and the hooks read PlayerSB and Table. AtkTimer
        /// is zeroed here, but the base OnInit then sets it to AtkCD, so the first CheckAtk with a
        /// target starts an attack as soon as deltaTime is positive.
        /// </summary>
        public void Init(StateBehaviour _player, PoolModel _pm, DTFabao.Info _table, Transform _parent)
        {
            PlayerSB = _player;
            PoolModel = _pm;
            Table = _table;
            ParentTrans = _parent;
            IsAtking = false;
            AtkTimer = 0f;
            ATKDmg = Singleton<DamageManager>.Instance.DamagaCreate(PlayerSB, 1, Table.AtkDmg);
            OnInit();
        }

        /// <summary>
        /// Stores the pose that BackPostion returns to and applies it at once.
        /// </summary>
        public void SetTrans(Vector3 _pos, Quaternion _rota)
        {
            StartPostion = _pos;
            StartRotation = _rota;
            BackPostion();
        }
        
        /// <summary>
        /// 检查并开始执行法宝动作
        /// </summary>
        /// <param name="_tar">攻击目标</param>
        public void CheckAtk(StateBehaviour _tar)
        {
            // Time accrues on every call, even when idle without a target, so the cooldown keeps
            // running between targets.
            AtkTimer += Time.deltaTime;
            if (_tar == null)
            {
                if (IsAtking)
                {
                    // Without a target, an ongoing attack ends once AtkTimeMax has elapsed, or at
                    // once when AtkDone is false.
                    if (AtkTimer >= AtkTimeMax || !AtkDone)
                    {
                        FinishAtk();
                    }
                    else
                    {
                        OnAtkUpdate();
                    }
                }
            }
            else if (!IsAtking)
            {
                // Starts once the cooldown has passed: with AtkCD 1, more than 1 s must have
                // passed since the last start, because AtkTimer was zeroed then. With AtkDone
                // false it starts without waiting.
                if (AtkTimer > Table.AtkCD || !AtkDone)
                {
                    // Zeroed before OnAtkStart so that the subclass stages and AtkTimeMax are
                    // measured from this moment.
                    AtkTimer = 0f;
                    OnAtkStart(_tar);
                }
            }
            else
            {
                // With a target, the attack ends on time only when AtkDone is true; otherwise
                // OnAtkUpdate keeps running for as long as a target exists.
                if (AtkTimer >= AtkTimeMax && AtkDone)
                {
                    FinishAtk();
                }
                else
                {
                    OnAtkUpdate();
                }
            }
        }

        /// <summary>
        /// 结束攻击
        /// </summary>
        public void FinishAtk()
        {
            OnAtkFinish();
        }
        
        /// <summary>
        /// 复位位置
        /// </summary>
        protected void BackPostion()
        {
            // Uses the project's SetParent overload with the pose stored by SetTrans and unit
            // scale.
            transform.SetParent(ParentTrans, StartPostion, StartRotation, Vector3.one);
        }
        
        protected virtual void OnInit()
        {
            // Starting at AtkCD lets the first attack begin without a cooldown wait; subclasses
            // call this and then set AtkTimeMax.
            AtkTimer = Table.AtkCD;
        }

        /// <summary>
        /// 攻击开始 由CheckAtk调用
        /// </summary>
        /// <param name="_targetSB">目标实体</param>
        protected virtual void OnAtkStart(StateBehaviour _targetSB)
        {
            IsAtking = true;
        }
        /// <summary>
        /// 攻击过程表现
        /// </summary>
        protected virtual void OnAtkUpdate() { }
        /// <summary>
        /// 攻击结束 由CheckAtk调用
        /// </summary>
        protected virtual void OnAtkFinish()
        {
            IsAtking = false;
        }
    }
}
