/*
 * Drives the in-game HUD window from "Main". It listens for two events: OnUIShow refreshes the map
 * number and the enemy counter, and OnPlayerCD starts a skill cooldown. While the cooldown runs,
 * OnUpdate fills the skill bar from the time left. Clicking the skill bar fires skill 1 through
 * CtrlPlayer.
 */
using WeltaVel;
using FairyGUI;
using System;
using UnityEngine;

namespace GameMain
{
    public class FUIWindGame : FUIWindow
    {
        private GTextField Leveltxt;
        private GTextField numtxt;
        private GProgressBar skillbar;

        private bool isCDAction = false;
        private DateTime targetTime;
        private float cdtime;


        protected override string[] DependPacks
        {
            get { return new string[] { "Common" }; }
        }

        protected override string PackageName
        {
            get { return "Main"; }
        }

        protected override string ResName
        {
            get { return "Main"; }
        }


        protected override void OnInit()
        {
            base.OnInit();

            // The listeners are registered in OnInit, which runs when the window's content is
            // first built, and FUIManager keeps one instance per type.
            Singleton<EventManager>.Instance.RegisterListener((int)Enum_Evt.OnPlayerCD, (p) =>
            {
                PlayerCD(p);
            });

            Singleton<EventManager>.Instance.RegisterListener((int)Enum_Evt.OnUIShow, (p) =>
            {
                UpdateUIShow(p);
            });


            GComponent TitleGPn = this.UI.GetChild("Title").asCom;
            Leveltxt = TitleGPn.GetChild("Leveltxt").asTextField;
            numtxt = TitleGPn.GetChild("numtxt").asTextField;
            skillbar = UI.GetChild("Skillbar").asProgress;
            // The progress bar itself is the skill button.
            skillbar.onClick.Add(this.Click_SkillBtn);

            GButton pausebtn = this.UI.GetChild("Pausebtn").asButton;
            pausebtn.onClick.Add(this.Click_PauseBtn);

        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (isCDAction)
            {
                skillbar.value = 0;
                TimeSpan t = targetTime.Subtract(DateTime.Now);
                // The bar shows the elapsed share of the cooldown as a percentage. Example: cdtime
                // 4 with 1 second left gives (4 - 1) / 4 * 100 = 75.
                skillbar.value = (cdtime - t.TotalSeconds) / cdtime * 100;

                // Once the target time has passed, the bar stops being updated.
                if (t.TotalSeconds <= 0.0)
                {
                    isCDAction = false;
                }
            }
        }

        public void UpdateUIShow(params object[] dataArray)
        {
            // GameLogic sends map, wave, enemies left and wave total. Index 0 is the map number,
            // and the counter reads enemies left, "g", then the wave total, for example "3g5".
            Leveltxt.SetVar("value", ((int)dataArray[0]).ToString()).FlushVars();
            numtxt.SetVar("value", ((int)dataArray[2]).ToString() + "g" + ((int)dataArray[3]).ToString()).FlushVars();
        }

        //当技能CD转的时候开始计时按钮回到正常状态
        private void PlayerCD(params object[] dataArray)
        {
            // An empty payload is ignored. Otherwise index 1 must hold a boxed DateTime and index
            // 2 a boxed float, because unboxing to any other type throws InvalidCastException.
            if (dataArray.Length != 0)
            {
                isCDAction = true;

                targetTime = (DateTime)dataArray[1];
                cdtime = (float)dataArray[2];
            }
        }

        public void Click_SkillBtn()
        {
            MonoSingleton<CtrlPlayer>.Instance.CPSkill.SkillButton(1);
        }

        private void Click_PauseBtn()
        {

        }

    }
}
