/*
 * Flies a MissileObj to a StateBehaviour and attaches it there. OnLaunch turns the collider off
 * and parents a helper transform, targetTrans, to the target's body part. OnMove steers toward
 * that helper; when this frame's step would reach the target's collider surface, it parents the
 * missile to the helper, snaps it there and calls Finish. OnCancel detaches the missile and takes
 * the helper back.
 */
using UnityEngine;

namespace WeltaVel {
    public class MissileToSB : MissileObj {
        protected StateBehaviour TargetSB = null;
        protected Transform targetTrans  = null;

        protected Transform oldParent = null;
        public void SetTarget(StateBehaviour _tar) {
            this.TargetSB = _tar;
        }
        protected virtual void SetTargetTrans() {
            MonoExtension.SetParent(targetTrans, TargetSB.Body.GetBodyPartTrans(PartBody.Parts.Xiong), 0);
        }

        protected override void OnLaunch() {
            if(Coldr != null) {
                Coldr.enabled = false;
            }
            ShowTatget();
            base.OnLaunch();
        }
        protected override void OnMove() {
            float _speed = MoveSpeed * Time.deltaTime;
            // Arrives when the distance minus the radius from GetRadius(true) is below this
            // frame's step: distance 1.4, radius 0.5 and a step of 1 give 0.9, so the missile
            // attaches now.
            if(Vector3.Distance(transform.position, targetTrans.position) - this.TargetSB.Coldr.GetRadius(true) < _speed) {
                hitPostion = transform.position;
                oldParent = transform.parent;
                transform.SetParent(targetTrans);
                transform.position = targetTrans.position;
                Finish();
            } else {
                if(isSlerp) {
                    slerpQua = Utility.Math.Lookat(transform.position, targetTrans.transform.position);
                    transform.rotation = Quaternion.Slerp(transform.rotation, slerpQua, _speed);
                    if(Scale != 1) {
                        transform.localScale = Vector3.Slerp(transform.localScale, Vector3.one * Scale, _speed);
                    }
                    if(lifeTimer >= SlerpTime || Quaternion.Angle(transform.rotation, slerpQua) <= _speed) {
                        isSlerp = false;
                        if(Scale != 1) {
                            transform.localScale = Vector3.one * Scale;
                        }
                    }
                } else {
                    // After the slerp phase the missile faces the helper exactly every frame, so
                    // it keeps homing.
                    transform.LookAt(targetTrans);
                }
                transform.Translate(Vector3.forward * _speed);
            }
        }
        protected override void OnHit() {
            base.OnHit();
            if(Damage != null) {
                Damage.Hit(this.TargetSB, this.hitPostion);
            }
        }
        protected override void OnCancel() {
            HideTatget ();
            base.OnCancel ();
        }
        private void ShowTatget() {
            if(targetTrans == null) {
                // The helper is made once per missile and reused on later launches, since
                // HideTatget keeps it as a child of the missile.
                targetTrans = new GameObject("targetTrans").transform;
            }
            SetTargetTrans();
            targetTrans.gameObject.SetActive(true);
        }
        private void HideTatget() {
            if(targetTrans != null) {
                // oldParent is set only on arrival; while it is null, the missile moves to the
                // scene root.
                transform.SetParent(oldParent);
                targetTrans.SetParent(transform, false);
                targetTrans.gameObject.SetActive(false);
            }
        }
    }
}
