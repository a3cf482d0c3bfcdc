/*
 * Player character entity that owns a PartFabao holder, created after base creation, rebuilt
 * whenever the entity's data changes and pooled on destroy. The two Do_ methods start actions by
 * the names "movetodirection" and "flymap", matching those actions' Name values.
 */
namespace GameMain
{
    using System;
    using WeltaVel;
    using UnityEngine;

    /// <summary>
    /// 飞仙
    /// </summary>
    public class StateXian : StateEntity
    {
        public PartFabao Fabao;

        protected override void OnCreat()
        {
            base.OnCreat();


            Fabao = new GameObject("PartFabao").AddComponent<PartFabao>();
            Fabao.Init(this);
        }

        protected override void OnChangeCCS()
        {
            base.OnChangeCCS();

            Fabao.ChangeFabao();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            Fabao.DestroyModel();
        }

        /// <summary>
        /// 移动 (T台专用)
        /// 1.改变转向
        /// 2.主角移动
        /// </summary>
        public void Do_MoveToDirection(Quaternion _dir)
        {
            DoAction("movetodirection", _dir);
        }

        /// <summary>
        /// 飞行地图
        /// </summary>
        public void Do_FlyMap(Vector3 _pos, float _dir, Action _finish)
        {
            DoAction("flymap", _pos, _dir, _finish);
        }
    }
}
