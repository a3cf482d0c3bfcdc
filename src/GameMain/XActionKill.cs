/*
 * Runs an entity's death: on awake it marks the owner dead, broadcasts OnSBDead with its ObjIndex
 * and swaps the body for a pooled dead model loaded asynchronously; for one specific ObjID it also
 * scatters 18 drop entities. Start reads whether to play the knock-back and the hit direction.
 * Update pushes the dead model's first rigidbody back for half a second, then after five seconds
 * returns the model to its pool and deletes the entity.
 */
namespace GameMain
{
    using WeltaVel;
    using static EntityData;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// 死亡动作 (CD Action)
    /// </summary>
    public class XActionKill : XActionBase
    {
        public XActionKill(StateBehaviour _player) : base(_player)
        {
        }

        public override string Name()
        {
            return "kill";
        }

        public override bool IsZhongduan()
        {
            // Interruptible only once the owner is no longer flagged dead.
            return !SB.CCS.IsDead;
        }

        protected override void OnActionAwake()
        {
            base.OnActionAwake();

            SB.CCS.IsDead = true;

            Singleton<EventManager>.Instance.SendEvent((int)Enum_EvtModel.OnSBDead, SB.CCS.ObjIndex);
            var _modelID = SB.CCS.GetModelID(CCS.ModelType.Body);
            PoolFactory<ModelDeadPoolFactory>.Instance.PopAsync(_modelID.ToString(),(_pm)=>
            {
                if (_pm != null && _pm.ModelGO != null)
                {
                    // The loaded model replaces the visible body, and its rigidbodies are cached
                    // for the push in OnActionUpdate; a null load leaves the body as it was.
                    this.PoolMpdel = _pm;
                    SB.Body.SetShowModel(false);
                    _pm.ModelGO.SetParent(SB.Body.transform, 0);
                    _pm.ModelGO.SetActive(true);
                    Rigidbodys = _pm.ModelGO.GetComponentsInChildren<Rigidbody>();
                }
            }, false);

            //测试掉落
            if (SB.CCS.ObjID == 140998)
            {
                // Each entry is a drop ID followed by a quality; one entry is picked at random per
                // drop.
                var _randomList = new List<List<int>> {
                    new List<int> { 1201403, 7 },
                    new List<int> { 1202103, 1 },
                    new List<int> { 1203103, 2 },
                    new List<int> { 1204103, 3 },
                    new List<int> { 1205103, 4 },
                    new List<int> { 1206103, 5 },
                    new List<int> { 1207103, 6 },
                    new List<int> { 1208103, 7 },
                    new List<int> { 1209103, 7 },
                    new List<int> { 12010103, 7 },
                };

                var _num = 18;
                var _fen = 0;
                var _circleR = 60f;
                var _circle = 1;
                // The angle step starts at 60 degrees on ring 1 (radius 3), so fen 0 to 5 place
                // six drops at 0 to 300. At 360 the step halves to 30 and ring 2 (radius 5)
                // begins, that drop still at 360, which equals 0, then 30 to 330 follow: 12 on
                // ring 2, 18 in all.
                while (_num > 0)
                {
                    var _dir = _circleR * _fen;
                    if(_dir >= 360)
                    {
                        _circleR *= 0.5f;
                        _circle++;
                        _fen = 0;
                    }

                    var _createPos = SB.Position + Quaternion.Euler(0, _dir, 0) * Vector3.forward * (1 + 2 * _circle);
                    var _createData = _randomList[UnityEngine.Random.Range(0,_randomList.Count)]; 
                    CreatenDrop(_createData[0], _createData[1], _createPos);
                    _fen++;
                    _num--;
                }
            }
        }

        /// <summary>
        /// value[0] 播放死亡动画
        /// value[1] 死亡方向
        /// </summary>
        private bool PlayAnim;
        private Quaternion HitDir;
        private PoolModel PoolMpdel;
        private Rigidbody[] Rigidbodys;
        protected override void OnActionStart(params object[] pars)
        {
            base.OnActionStart(pars);

            PlayAnim = (bool)pars[0];

            var _hitDir = (Vector3)pars[1];
            // Facing built from the hit direction and the owner's position, ignoring height.
            HitDir = Utility.Math.Lookat_IgnoreHeight(_hitDir, SB.Position);

            showTime = 0;
            // A zero hit direction cancels the knock-back push.
            if (_hitDir == Vector3.zero) { PlayAnim = false; }
        }

        private float showTime = 0;
        private float DestryTime = 5;
        protected override void OnActionUpdate()
        {
            base.OnActionUpdate();

            showTime += Time.deltaTime;
            if (PlayAnim && showTime <= 0.5f)
            {
                if(Rigidbodys != null && Rigidbodys.Length > 0)
                {
                    var _speed = 5 * Time.deltaTime;
                    // Moves back along the hit rotation at 5 units per second; Translate works in
                    // the rigidbody's local space by default.
                    Rigidbodys[0].transform.Translate(HitDir * Vector3.back * _speed);
                }
            }

            // Five seconds after the action starts, the dead model returns to its pool and the
            // entity is deleted.
            if (showTime >= DestryTime)
            {
                //演示而已，现在直接销毁 选中表现
                PoolFactory<ModelDeadPoolFactory>.Instance.Push(PoolMpdel);
                Singleton<EntityManager>.Instance.DeleteEntity(SB.CCS.ObjIndex);
            }
        }

        private void CreatenDrop(int _id,int _quality,Vector3 _posTion)
        {
            // Each drop takes the manager's current Counter as its index with the given ID and
            // quality, placed at heading 0.
            var _ccs = new CCS
            {
                ObjIndex = Singleton<EntityManager>.Instance.Counter,
                ObjType = CCS.OBJType.Drop,
                ObjID = _id,
                Quality = _quality,
            };
            _ccs.SetTrans(_posTion, 0);
            Singleton<EntityManager>.Instance.CreateEntity(_ccs);
        }
    }
}
