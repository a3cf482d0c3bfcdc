/*
 * Draws the shadows around one bound target with a Projector and a Camera on the same object.
 * BindTarget sets both to the same orthographic size and clip range and gives the camera a command
 * buffer with a replacement material. From then on, Update clears and refills that buffer each
 * frame with the body renderers of every entity from EntityManager plus any temporarily added
 * renderers, and LateUpdate keeps the object trailing the target. DiscardTarget stops the refill
 * and disables the camera until the next BindTarget.
 */
using UnityEngine;
using UnityEngine.Rendering;
using System.Collections.Generic;

namespace WeltaVel
{
    /// <summary>
    /// 挂这个脚本的物体，除了有个默认的ProJector组件，还需要挂一个Camera组件
    /// </summary>
    public class ProjectorShadow : MonoBehaviour
    {
        private Transform mPlayer;

        private Camera mShadowCam;

        private bool mUseCommandBuf = true;

        private CommandBuffer mCommandBuf;

        private Material mReplaceMat;

        /// <summary>
        /// This value is used for both the projector and the camera. orthographicSize is half the
        /// view height, so 23 covers 46 units.
        /// </summary>
        private float mProjectorSize = 23f;

        //为了过滤掉某些图层上的物体
        private LayerMask mLayerIgnoreReceiver
        {
            // XOR with all bits set clears only the Default and Map bits, so the projector ignores
            // every layer except those two and the shadow lands only on them.
            get { return (LayerMask)(-1 ^ (1 << Constant.Layer.DefaultLayerId | 1 << Constant.Layer.MapLayerId)); }    //-1的二进制数为111.....，所以作用类似取反操作
        }

        //设置需要产生阴影的图层
        private LayerMask mLayerCaster
        {
            get { return (LayerMask)(1 << Constant.Layer.PlayerMainLayerId | 1 << Constant.Layer.PlayerLayerId | 1 << Constant.Layer.MonsterLayerId); }
        }

        List<Renderer> OtherRender = new List<Renderer>();

        void Update()
        {
            if (mPlayer != null && mUseCommandBuf)
            {
                FillCommandBuffer();
            }
        }

        private void LateUpdate()
        {
            if (mPlayer != null)
            {
                // LateUpdate runs after the frame's movement. Backing off 50 units along this
                // object's own forward keeps the target in front of it: a target at (0,0,0) with
                // forward (0,-1,0) puts this object at (0,50,0).
                transform.position = mPlayer.transform.position - transform.forward * 50;
            }
        }

        private void OnDestroy()
        {
            // The command buffer and the hidden replacement material are not freed with the object.
            if (mCommandBuf != null)
            {
                mCommandBuf.Dispose();
            }
            if (mReplaceMat != null)
            {
                Destroy(mReplaceMat);
            }
        }

        #region 投射器相关

        public void BindTarget(Transform _trans)
        {
            Init();
            mPlayer = _trans;
            // This must come after Init, because SwitchCommandBuffer leaves the camera disabled.
            mShadowCam.enabled = true;
        }

        public void DiscardTarget()
        {
            mPlayer = null;
            // mShadowCam is assigned only in Init, so this needs a prior BindTarget.
            mShadowCam.enabled = false;
        }

        /// <summary>
        /// 临时增加影子
        /// </summary>
        /// <param name="_mcSR"></param>
        public void AddTempOtherShadow(MCShadowRender _mcSR)
        {
            if (_mcSR != null)
            {
                foreach (Renderer renderer in _mcSR.GetShadowRenders())
                {
                    // Skipping renderers already in the list keeps each one there once, so a
                    // single Remove later takes it out fully.
                    if (!OtherRender.Contains(renderer))
                    {
                        OtherRender.Add(renderer);
                    }
                }
            }
        }

        /// <summary>
        /// 删除临时增加进来的影子
        /// </summary>
        /// <param name="_mcSR"></param>
        public void RemoveTempOtherShadow(MCShadowRender _mcSR)
        {
            if (_mcSR != null)
            {
                foreach (Renderer renderer in _mcSR.GetShadowRenders())
                {
                    if (OtherRender.Contains(renderer))
                    {
                        OtherRender.Remove(renderer);
                    }
                }
            }
        }

        private void Init()
        {
            Projector projector = gameObject.GetComponent<Projector>();
            // The camera gets the same size and clip planes below, so what it renders lines up
            // with the area the projector covers.
            projector.orthographicSize = mProjectorSize;
            projector.ignoreLayers = mLayerIgnoreReceiver;  //先隐藏某些图层，避免地板上出现投影
            mShadowCam = gameObject.GetComponent<Camera>();
            mShadowCam.orthographicSize = mProjectorSize;
            mShadowCam.nearClipPlane = projector.nearClipPlane;
            mShadowCam.farClipPlane = projector.farClipPlane;
            
            mUseCommandBuf = true;
            SwitchCommandBuffer();
        }

        private void SwitchCommandBuffer()
        {
            Shader casterShader = Shader.Find("ProjectorShadow/ShadowCaster");
            if (!mUseCommandBuf)
            {
                mShadowCam.cullingMask = mLayerCaster;
                //设置渲染自定义的shader
                mShadowCam.SetReplacementShader(casterShader, "RenderType");
            }
            else
            {
                //清空原图层mask值,通过commandbuffer添加特定的Render
                mShadowCam.cullingMask = 0;
                // Old buffers are removed and disposed, so repeated BindTarget calls do not stack
                // several buffers on the camera.
                mShadowCam.RemoveAllCommandBuffers();
                if (mCommandBuf != null)
                {
                    mCommandBuf.Dispose();
                    mCommandBuf = null;
                }
                mCommandBuf = new CommandBuffer();
                mShadowCam.AddCommandBuffer(CameraEvent.BeforeImageEffectsOpaque, mCommandBuf);
                if (mReplaceMat == null)
                {
                    mReplaceMat = new Material(casterShader);
                    // The material is created once, kept hidden and unsaved, survives rebinds and
                    // is destroyed in OnDestroy.
                    mReplaceMat.hideFlags = HideFlags.HideAndDontSave;
                }
                mShadowCam.enabled = false;
            }
        }
        #endregion

        #region CommandBuffer相关
        private void DrawBodyRenderer(List<Renderer> _renderlist)
        {
            if (_renderlist != null && _renderlist.Count > 0)
            {
                foreach (Renderer _renderer in _renderlist)
                {
                    // Destroyed renderers compare equal to null in Unity and are skipped.
                    if (_renderer != null)
                    {
                        // Each renderer is drawn with the caster material instead of its own,
                        // whatever the camera's culling mask is.
                        mCommandBuf.DrawRenderer(_renderer, mReplaceMat);
                    }
                }
            }
        }

        private void FillCommandBuffer()
        {
            // Without this clear, every frame would append another copy of all the draws.
            mCommandBuf.Clear();                    //先清空
            foreach (var player in EntityManager.Instance.GetSBAll())       //根据每个角色组填充
            {
                if (player == null) continue;
                DrawBodyRenderer(player.Body.GetRender());
            }

            DrawBodyRenderer(OtherRender);
        }
        #endregion
    }
}
