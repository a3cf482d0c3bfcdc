/*
 * Drives an entity's body Animator through the integer parameters State and AnimID plus the
 * playback speed. SetAnimBody picks up the Animator. Play stores the requested values and applies
 * them at once. It either restarts the current clip when the values already match, or sets the
 * parameters so the controller can change clips.
 */
using UnityEngine;

namespace WeltaVel
{
    public class PartAnimator
    {
        private StateBehaviour SB;
        private Animator AnimBody;

        private const string ParameterName_State = "State";
        private const string ParameterName_AnimID = "AnimID";
        /// <summary>
        /// These hold the requested values, not parameter hashes.
        /// </summary>
        private int Parameter_State;
        private int Parameter_AnimID;
        private float AnimatorSpeed = 1;
        public void Init(StateBehaviour _sb)
        {
            SB = _sb;
        }
        public void SetAnimBody(GameObject _go)
        {
            if (_go != null)
                AnimBody = _go.GetComponent<Animator>();
            else
                AnimBody = null;
            if (AnimBody != null)
            {
                AnimBody.cullingMode = AnimatorCullingMode.AlwaysAnimate; //这个设置允许animator在播放动画时就算角色不在视野内也继续播放动画
            }
        }
        public void SetAnimWeapon(GameObject _go)
        { }

        public void Play(int _state, int _animID = 0, float _speed = 1)
        {
            Parameter_State = _state;
            Parameter_AnimID = _animID;
            AnimatorSpeed = _speed;

            SetParameter(AnimBody);
        }

        private void SetParameter(Animator _anim)
        {
            if (_anim != null)
            {
                // Speed is applied in both branches, including a plain restart.
                _anim.speed = AnimatorSpeed;

                // When both parameters already hold the requested values, the current layer-0
                // state is replayed from normalized time 0 instead of setting them again.
                if (_anim.GetInteger(ParameterName_State) == Parameter_State && _anim.GetInteger(ParameterName_AnimID) == Parameter_AnimID)
                {//从头播放
                    _anim.Play(_anim.GetCurrentAnimatorStateInfo(0).shortNameHash, -1, 0);
                }
                else
                {
                    // schedule parameter update
                    _anim.SetInteger(ParameterName_State, Parameter_State);

                    _anim.SetInteger(ParameterName_AnimID, Parameter_AnimID);
                }
            }
        }

        private void AnimatorLog(string _log)
        {
            if (SB.IsPlayer())
            {
                UnityEngine.Debug.Log(_log);
            }
        }
    }
}
