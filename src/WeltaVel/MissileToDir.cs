/*
 * Flies a MissileObj toward a fixed point and calls Finish on the first map, wall or enemy it
 * touches. OnLaunch prepares a trigger collider and clears the last target. OnMove turns toward
 * the point during the slerp phase and always moves forward. OnHit turns the collider off and
 * damages the enemy recorded by OnTriggerEnter, if there is one.
 */
using UnityEngine;

namespace WeltaVel {
    public class MissileToDir : MissileObj {
        private Vector3 targetPostion;
        private StateBehaviour targetSB;

        public void SetTarget(Vector3 _pos) {
            this.targetPostion = _pos;
        }
        private void OnTriggerEnter(Collider other) {
            if(other.gameObject.layer == Constant.Layer.MapLayerId || other.gameObject.layer == Constant.Layer.WallLayerId) {   //撞墙壁和地图
                Finish();
            }else {
                var _sb = other.gameObject.GetComponent<StateBehaviour>();
                // Counts as an enemy only when it is not the attacker, its camp is non-zero and
                // differs from the attacker's camp; any other object is passed through.
                if(_sb != null && _sb != AtkerSB && _sb.CCS.Camp != 0 && _sb.CCS.Camp != AtkerSB.CCS.Camp) {
                    this.targetSB = _sb;
                    this.hitPostion = transform.position;
                    Finish();
                }
            }
        }
        protected override void OnLaunch() {
            if(Coldr != null) {
                Coldr.isTrigger = true;
                Coldr.enabled = true;
            }else {
                // With no collider, a BoxCollider is added and stored in Coldr, so later launches
                // take the branch above.
                Coldr = gameObject.AddComponent<BoxCollider>();
                Coldr.isTrigger = true;
            }
            // Cleared on each launch so that OnHit damages only an enemy met during this flight.
            this.targetSB = null;
            base.OnLaunch();
        }
        protected override void OnMove() {
            if(isSlerp) {
                // The same value serves as the slerp fraction and as the angle threshold in
                // degrees: MoveSpeed 10 at 0.02 s per frame gives 0.2, so each frame closes 20% of
                // the remaining turn and the turn snaps once within 0.2°.
                float _speed = MoveSpeed * Time.deltaTime;
                slerpQua = Utility.Math.Lookat_IgnoreHeight(transform.position, this.targetPostion);
                transform.rotation = Quaternion.Slerp(transform.rotation, slerpQua, _speed);
                if(Scale != 1) {
                    transform.localScale = Vector3.Slerp(transform.localScale, Vector3.one * Scale, _speed);
                }
                // After this the heading stays fixed, and the missile flies straight on even if it
                // passes the point.
                if(lifeTimer >= SlerpTime || Quaternion.Angle(transform.rotation, slerpQua) <= _speed) {
                    isSlerp = false;
                    transform.rotation = slerpQua;
                    if(Scale != 1) {
                        transform.localScale = Vector3.one * Scale;
                    }
                }
            }
            transform.Translate(Vector3.forward * MoveSpeed * Time.deltaTime);
        }
        protected override void OnHit() {
            Coldr.enabled = false;
            base.OnHit();
            if(this.targetSB != null && Damage != null) {
                Damage.Hit(this.targetSB, this.hitPostion);
            }
        }
    }
}
