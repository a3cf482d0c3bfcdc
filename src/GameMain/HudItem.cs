/*
 * Places a FairyGUI health panel above a unit and updates its bar, current HP text and damage text
 * when damage arrives, playing transition "t0" each time.
 */
using WeltaVel;
using FairyGUI;
using UnityEngine;

namespace GameMain
{
    public class HudItem : MonoBehaviour
    {
        private StateBehaviour SB;
        private GProgressBar _Hpbar;

        private GTextField losehp;
        private GTextField hpNow;
        private Transition tran;

        public void Init(StateBehaviour _sb, UIPanel panel)
        {
            SB = _sb;

            transform.SetParent(SB.transform, 0);
            // The panel is turned to the camera's yaw so it faces the view.
            transform.localRotation = Quaternion.Euler(0, MonoSingleton<CtrlPlayer>.Instance.CPCamera.Rotate.y,0);
            transform.localScale = new Vector3(0.01f, 0.009f, 0);
            // The panel sits at 1.5 times the collider height.
            transform.localPosition = new Vector2(0f, _sb.Coldr.GetHight(false) * 1.5f);

            _Hpbar = panel.ui.GetChild("bloodbar").asProgress;
            losehp = panel.ui.GetChild("losehp").asTextField;
            hpNow = panel.ui.GetChild("hpNow").asTextField;
            tran = panel.ui.GetTransition("t0");

            HpNowChange();

            tran.Play();
        }

        /// <summary>
        /// 销毁自己
        /// </summary>
        public void DestoryHud()
        {
            Destroy(gameObject);
        }

        public void HudChange(int dmgtype, int dmg)
        {
            losehp.text = "-" + dmg;
            HpNowChange();
            //减少血条
            _Hpbar.value = SB.CCS.HPNow / SB.CCS.HPMax * 100;
            //播放ui动画
            tran.Play();
        }

        private void HpNowChange()
        {
            hpNow.text = SB.CCS.HPNow.ToString();
        }
    }
}
