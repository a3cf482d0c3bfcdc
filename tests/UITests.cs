/*
 * Checks FUIManager and the game window directly, without starting a level: windows are cached per
 * ID, the fabao pop is modal with a recommended middle card, and the HUD follows events sent
 * through EventManager.
 */
using System;
using FairyGUI;
using GameMain;
using UnityEngine;
using WeltaVel;
using Xunit;

/// <summary>The window rules the HUD and the treasure pick rest on.</summary>
public class UITests
{
    [Fact]
    public void ShowWindowKeepsOneWindowPerIdAndBuildsItFromItsPackages()
    {
        World.Reset();
        FUIManager manager = MonoSingleton<FUIManager>.Instance;

        FUIWindow game = manager.ShowWindow(FUIID.FUIWindGame);
        Assert.IsType<FUIWindGame>(game);
        Assert.Same(game, manager.ShowWindow(FUIID.FUIWindGame));
        Assert.NotNull(UIPackage.GetByName("Common"));

        FUIWindow pop = manager.ShowWindow(FUIID.FUIWindFabaoPop);
        Assert.True(pop.modal);
        GList cards = UIHost.Find("Fabaolist").asList;
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal("ui://FabaoPop/card_fabao_" + i, cards.GetChildAt(i).icon);
            // Only the middle card, index 1, shows the recommendation mark.
            Assert.Equal(i == 1, cards.GetChildAt(i).asCom.GetChild("tuijian").visible);
        }

        // The pop hides with a 0.3 s tween, then the HUD can be reached again.
        manager.HideWindow(pop);
        Host.Advance(0.2f);
        // At 0.2 s the pop is still tweening out and the HUD cannot be found; by 0.4 s it is done.
        Assert.Null(UIHost.Find("FUIWindGame/Skillbar"));
        Host.Advance(0.2f);
        Assert.NotNull(UIHost.Find("FUIWindGame/Skillbar"));
        Assert.DoesNotContain("FUIWindFabaoPop", UIHost.Dump());
    }

    [Fact]
    public void GameWindowShowsMapAndCountsAndFillsTheSkillBarOverTheCooldown()
    {
        World.Reset();
        MonoSingleton<FUIManager>.Instance.ShowWindow(FUIID.FUIWindGame);
        EventManager events = Singleton<EventManager>.Instance;

        events.SendEvent((int)Enum_Evt.OnUIShow, 2, 1, 3, 5);
        Assert.Equal("Map 2", UIHost.Find("Leveltxt").text);
        // The title takes the map from the first argument and the counts from the third and
        // fourth.
        Assert.Equal("Enemies 3g5", UIHost.Find("numtxt").text);

        GProgressBar bar = UIHost.Find("Skillbar").asProgress;
        events.SendEvent((int)Enum_Evt.OnPlayerCD, 1, DateTime.Now.AddSeconds(2.5), 10f);
        Host.Step();
        // With 2.5 s left of a 10 s cooldown the bar reads 100 × (1 − 2.5 / 10) = 75, inside the
        // 74–76 band.
        Assert.InRange(bar.value, 74, 76);

        // Once the cooldown is over the bar stops following the clock.
        events.SendEvent((int)Enum_Evt.OnPlayerCD, 1, DateTime.Now, 10f);
        Host.Step();
        double full = bar.value;
        Assert.InRange(full, 100, 101);
        Host.Advance(1f);
        Assert.Equal(full, bar.value);
    }
}
