/*
 * Drives an on-screen joystick from EventSystem drag events. During a drag, OnDragDuan moves the
 * knob image within CtrlDis of the pad's centre and stores a direction and a strength from 0 to 1.
 * Update passes these to every drag callback each frame, and the down and up callbacks run when a
 * drag starts and ends. In ChongDingwei mode the pad shows only during a drag, centred where the
 * drag began.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace WeltaVel {
    /// <summary>
    /// Drag events reach this component only through a raycast target on its object;
    /// RequireComponent adds an Image when none is there.
    /// </summary>
    [RequireComponent(typeof(Image))]
    public class UUIRocker : MonoSingleton<UUIRocker> , IBeginDragHandler , IEndDragHandler , IDragHandler {
        /// <summary>
        /// 工作区域的背景图片
        /// </summary>
        public Image UIBG;

        /// <summary>
        /// 摇杆图片
        /// </summary>
        public Image UIJoystick;

        public Modes Mode;

        /// <summary>
        /// 控制摇杆最大范围
        /// </summary>
        public int CtrlDis = 100;

        /// <summary>
        /// 是否使用 x值（水平）
        /// </summary>
        public bool UseX = true;

        /// <summary>
        /// 是否使用 Y值（竖直）
        /// </summary>
        public bool UseY = true;

        //初始位置
        private Vector3 FirstPos;
        //是否正在拖
        private bool IsDrop;

        /// <summary>
        /// Callbacks run in registration order; registering one twice runs it twice, and each
        /// Remove call drops one occurrence.
        /// </summary>
        public List<Action> listDownCBK = new List<Action>();
        public List<Action> listUpCBK = new List<Action>();
        public List<DragCBK> listDragCBK = new List<DragCBK>();

        void Awake()
        {
            UIBG.rectTransform.anchorMin = Vector2.zero;
            UIBG.rectTransform.anchorMax = Vector2.zero;

            // FirstPos starts as the pad's position; in ChongDingwei mode each drag replaces it
            // with the pointer position at drag start.
            FirstPos = UIBG.rectTransform.position;
            
            // Starts in the released state, with the knob centred and the pad hidden in
            // ChongDingwei mode; any up callbacks already registered also run.
            OnPointerUp();
        }

        void Update()
        {
            if (IsDrop)
            {
                for (int i = 0; i < listDragCBK.Count; i++)
                {
                    // Runs on every frame of a drag, even with the pointer still; the values are
                    // not reset on release, so they repeat the last ones computed until the
                    // pointer moves.
                    listDragCBK[i]( DropDirection, DropDistance );
                }
            }
        }

        void IBeginDragHandler.OnBeginDrag(PointerEventData eventData) {
            OnPointerDown(eventData.position);
            IsDrop = true;
        }

        void IEndDragHandler.OnEndDrag(PointerEventData eventData)
        {
            OnPointerUp();
            IsDrop = false;
        }

        void IDragHandler.OnDrag(PointerEventData eventData)
        {
            OnDragDuan(eventData.position);
        }


        #region  添加移除监听
        public void RegisterDown(Action _cbk)
        {
            listDownCBK.Add(_cbk);
        }

        public void RemoveDown(Action _cbk)
        {
            listDownCBK.Remove(_cbk);
        }

        public void RegisterUp(Action _cbk)
        {
            listUpCBK.Add(_cbk);
        }

        public void RemoveUp(Action _cbk)
        {
            listUpCBK.Remove(_cbk);
        }

        public void RegisterDrag(DragCBK _cbk)
        {
            listDragCBK.Add(_cbk);
        }

        public void RemoveDrag(DragCBK _cbk)
        {
            listDragCBK.Remove(_cbk);
        }

        #endregion

        /// <summary>
        /// Direction is the drag turned onto the XZ plane; Speed is the knob's offset divided by
        /// CtrlDis.
        /// </summary>
        public delegate void DragCBK(Quaternion Direction, float Speed);


        void OnPointerDown(Vector2 mousePos) {
            if (Mode == Modes.ChongDingwei)
            {
                UIBG.enabled = true;
                UIJoystick.enabled = true;
                FirstPos = mousePos;
                UIBG.rectTransform.position = FirstPos;
            }
            for (int i = 0; i < listDownCBK.Count; i++)
            {
                listDownCBK[i]();
            }
        }
        void OnPointerUp() {
            if (Mode == Modes.ChongDingwei)
            {
                UIBG.enabled = false;
                UIJoystick.enabled = false;
            }
            UIJoystick.transform.localPosition = Vector3.zero;
            for (int i = 0; i < listUpCBK.Count; i++)
            {
                listUpCBK[i]();
            }
        }

        void OnDragDuan(Vector3 DragPos) {
            // An axis not in use keeps the pad's own value, so the joystick moves along the other.
            if (!UseX) DragPos.x = FirstPos.x;
            if (!UseY) DragPos.y = FirstPos.y;
            // A zero distance is skipped because LookRotation needs a non-zero vector, so the
            // previous direction and strength stay.
            float Dis = Vector3.Distance(DragPos, FirstPos); 
            if (Dis > 0)
            {
                Quaternion dir = Quaternion.LookRotation(DragPos - FirstPos, Vector3.back);

                Dis = Mathf.Min(Dis, CtrlDis);
                // A drag 250 right of FirstPos with CtrlDis 100 clamps to 100, putting the knob at
                // (100, 0, 0) with strength 1; a drag of 50 gives (50, 0, 0) and 0.5.
                tempV3 = dir * Vector3.forward * Dis;
                // FirstPos from Awake can carry the pad's z while pointer positions have z 0, so z
                // is dropped to keep the knob in the pad's plane.
                tempV3.z = 0;
                UIJoystick.transform.localPosition = tempV3;
                // ZtoY lays the screen-plane rotation on the ground: DropDirection *
                // Vector3.forward is (x, 0, y) of the normalised drag, so screen up gives +Z.
                DropDirection = ZtoY * dir;
                DropDistance = Dis / CtrlDis;
            }
        }

        Quaternion ZtoY = Quaternion.Euler(90, 0, 0);
        Quaternion DropDirection;
        float DropDistance;
        Vector3 tempV3;

        public enum Modes { 
            GuDing,
            ChongDingwei,
        }
    }
}
