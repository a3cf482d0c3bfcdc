/*
 * Runs one pooled projectile from launch to return. Fire resets all per-shot state and plays
 * launch effects, then Update adds frame time and calls the subclass's OnMove until LifeTime runs
 * out, which leads through Finish to OnHit. OnHit stops further updates, plays hit effects
 * (collecting their pooled instances) and schedules OnCancel after HitWaitTime. OnCancel either
 * returns everything at once through Push, or first detaches and keeps the trail alive for its
 * longest fade time while the missile itself is hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
using System.Linq.Expressions;

namespace WeltaVel
{
    public abstract class MissileObj : MonoBehaviour
    {
        protected PoolModel PoolModel;
        protected DamageItem Damage;
        protected StateBehaviour AtkerSB;   //攻击者
        protected float SlerpTime;
        protected float Scale;
        protected float MoveSpeed;
        protected float LifeTime;
        protected float HitWaitTime;
        protected Collider Coldr;
        MCEffect mcEffect;

        protected float lifeTimer;
        protected Vector3 hitPostion;
        protected bool isSlerp;
        protected Quaternion slerpQua;
        protected float lastDis=-1;
        /// <summary>
        /// Set by OnHit and cleared by Fire; while true, Update does nothing, so Finish cannot be
        /// reached twice during the hit wait.
        /// </summary>
        private bool isFinish;

        /// <summary>
        /// Longest TrailRenderer.time among the trail's children, found in OnLaunch; OnCancel waits
        /// this long before Push so trails can fade out.
        /// </summary>
        float TuoweiTime;
        /// <summary>
        /// Trail's original parent, saved only when OnCancel detaches it; non-null tells Push to
        /// reattach it.
        /// </summary>
        Transform tuoweiParent;

        /// <summary>
        /// Pooled hit-effect instances reported back by EffectManager; Push returns each one and
        /// empties the list.
        /// </summary>
        List<PoolModel> listHitEff =new List<PoolModel>();

        void Update()
        {
            if (isFinish) 
                return;

            lifeTimer += Time.deltaTime;
            // Example: LifeTime 2 at 60 fps finishes after about 120 frames, and OnMove is skipped
            // on that frame.
            if(lifeTimer>=LifeTime)
            {
                Finish();
                return;
            }
            OnMove();
        }

        protected abstract void OnMove();

        /// <summary>
        /// Called each time the object is taken from the pool, so every field that a previous shot
        /// changed is reset here.
        /// </summary>
        public void Fire(PoolModel _pm, DamageItem _dmg, StateBehaviour _atk,float _Slerp,float _Scale,float _speed,float _lifeTime,float _hitWait)
        {
            PoolModel = _pm;

            Damage = _dmg;
            AtkerSB = _atk;
            SlerpTime= _Slerp;
            Scale = _Scale;
            MoveSpeed = _speed;
            LifeTime = _lifeTime;
            HitWaitTime = _hitWait;

            Coldr = GetComponent<Collider>();
            mcEffect = GetComponent<MCEffect>();
            isFinish = false;
            lifeTimer = 0;
            hitPostion =Vector3.zero;
            isSlerp = SlerpTime > 0;

            lastDis = -1;
            // Cleared so trail data from a previous shot cannot carry over into this one.
            TuoweiTime = 0;
            tuoweiParent = null;
            if (!isSlerp)
            {//不使用转法时,这时直接设置scale
                transform.localScale = Vector3.one * Scale;
            }
            OnLaunch();
        }

        /// <summary>
        /// Lifetime expiry goes through the same path as a hit.
        /// </summary>
        protected void Finish()
        {
            OnHit();
        }
        protected virtual void OnLaunch()
        {
            if (mcEffect != null)
            {
                foreach (var _efftype in mcEffect.listLaunchEff)
                    Singleton<EffectManager>.Instance.Play_InWorld(_efftype, AtkerSB, 1, transform.position, transform.rotation, null);

                if (mcEffect.Tuowei != null)
                {
                    TrailRenderer[] trails = mcEffect.Tuowei.GetComponentsInChildren<TrailRenderer>();
                    foreach (var t in trails)
                    {
                        // Keeps the maximum, e.g. trails of 0.3 and 0.5 seconds give 0.5.
                        if (TuoweiTime < t.time)
                        {
                            TuoweiTime = t.time;
                        }
                        // Removes points left over from earlier use, so the trail does not draw a
                        // streak from the old position.
                        t.Clear();
                    }
                }
            }
        }

        protected virtual void OnHit()
        {
            isFinish = true;
            if (mcEffect != null)
            {
                foreach (var _efftype in mcEffect.listHitEff)
                    Singleton<EffectManager>.Instance.Play_InWorld(_efftype, AtkerSB, 1, transform.position, transform.rotation, OnPlayHitEffect);
            }
            // OnCancel runs after HitWaitTime, leaving time for the hit effects to show.
            MonoSingleton<CoroutineManager>.Instance.WaitTimeDoAction(OnCancel, HitWaitTime);
        }
        protected virtual void OnPlayHitEffect(PoolModel _pm)
        {
            listHitEff.Add(_pm);
        }
        protected virtual void OnCancel()
        {
            if (mcEffect != null && mcEffect.Tuowei!=null && TuoweiTime > 0)
            {
                tuoweiParent = mcEffect.Tuowei.transform.parent;
                // Moved out so it stays active and keeps fading when the missile object is
                // deactivated on the next line.
                mcEffect.Tuowei.transform.SetParent(transform.parent);
                gameObject.SetActive(false);
                MonoSingleton<CoroutineManager>.Instance.WaitTimeDoAction(Push, TuoweiTime);
            }
            else
            {
                Push();
            }
        }

        void Push()
        {
            if(tuoweiParent!=null)
            {
                mcEffect.Tuowei.transform.SetParent(tuoweiParent);
            }
            foreach (var pm in listHitEff)
            {
                PoolFactory<EffectPoolFactory>.Instance.Push(pm);
            }
            listHitEff.Clear();


            if (Damage!= null)
            {
                Damage = null;
            }
            // Returns this missile's own pool entry last, after its trail and hit effects are
            // handled.
            Singleton<MissileManager>.Instance.PushEffect(this.PoolModel);
        }

    }
}
