/*
 * Builds the main in-game FairyGUI window with level and enemy-count labels, a skill button that
 * doubles as a cooldown progress bar, and a pause button. Init must be called for the player
 * cooldown event to reach PlayerCD, which starts the countdown; Update then redraws the bar every
 * frame until the target time has passed.
 */
using UnityEngine;
using FairyGUI;
using System;
using WeltaVel;
using GameMain;
public class FUIGameMain : MonoSingleton<FUIGameMain>
{
    GTextField Leveltxt;
    GTextField numtxt;
    GProgressBar skillbar;
    bool isCDAction;
    DateTime targetTime;
    float cdtime;
    public void Init()
    {
        EventManager.Instance.RegisterListener((int)Enum_Evt.OnPlayerCD, PlayerCD);
    }

    public override void OnInit()
    {
        base.OnInit();
        UIPackage.AddPackage("FUI/Main"); 
        var win = new Window();
        win.contentPane = UIPackage.CreateObject("Main", "Main").asCom;
        win.Show();

        GComponent title = win.contentPane.GetChild("Title").asCom;
        Leveltxt = title.GetChild("Leveltxt").asTextField;
        numtxt = title.GetChild("numtxt").asTextField;

        skillbar = win.contentPane.GetChild("Skillbtn").asProgress;
        skillbar.onClick.Add(Click_SkillBtn);
        win.contentPane.GetChild("Pausebtn").asButton.onClick.Add(Click_PauseBtn);
    }

    void Update()
    {
        if (isCDAction)
        {
            TimeSpan span=targetTime.Subtract(DateTime.Now);
            // The remaining seconds are scaled against a 5 second span: 2.5 s left gives 50, and
            // the bar drains to 0 as the target time arrives.
            skillbar.value = span.TotalSeconds / 5 * 100;
            if (span.TotalSeconds<=0)
            {
                Debug.Log("cd时间到");
                isCDAction = false;
            }
        }
    }
    public void UpdateUIShow(int CurrentMap, int CurrentBo, int listEnemyCount, int MonsterCount)
    {
        // For example, map 3 shows as "3关", and 4 enemies out of 10 show as "4/10".
        Leveltxt.SetVar("value", CurrentMap + "关").FlushVars();
        numtxt.SetVar("value", listEnemyCount+"/"+ MonsterCount).FlushVars();
    }

    public void Click_SkillBtn()
    {
        MonoSingleton<CtrlPlayer>.Instance.CPSkill.SkillButton(1);
    }
    void Click_PauseBtn()
    {

    }

    void PlayerCD(params object[] dataArray)
    {
        // Only an empty payload is rejected. Index 0 is never read, index 1 must be a boxed
        // DateTime and index 2 a boxed float, or the unboxing casts throw.
        if(dataArray.Length==0)
        {
            return;
        }
        isCDAction = true;
        targetTime = (DateTime)dataArray[1];
        cdtime = (float)dataArray[2];
    }
}
