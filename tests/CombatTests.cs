using System.Linq;
using FairyGUI;
using GameMain;
using UnityEngine;
using UnityEngine.UI;
using WeltaVel;
using Utility;
using Xunit;

/// <summary>Jobs 3, 6 and 7: the skill, the monsters' AI, damage and death.</summary>
public class CombatTests
{
    static GComponent Bar(StateBehaviour sb) => sb.GetComponentInChildren<HudItem>().GetComponent<UIPanel>().ui;

    /// <summary>Starts the level with monster 181022 10 ahead of the player, the nearest enemy by far.</summary>
    static StateBehaviour StartWithNearestEnemy()
    {
        StateXian player = World.StartLevel();
        StateBehaviour nearest = World.Find(181022);
        nearest.SetTransform(player.Position + new Vector3(0, 0, 10), 0);
        World.Find(183012).SetTransform(player.Position + new Vector3(25, 0, 0), 0);
        return nearest;
    }

    [Fact]
    public void SkillHitsTheNearestEnemyThenCoolsDown()
    {
        StateBehaviour nearest = StartWithNearestEnemy();

        Assert.True(UIHost.Click("Skillbar"));
        Host.Advance(3f);

        // Player Atk 100 + skill 800 - Def 1.
        Assert.Equal(101f, nearest.CCS.HPNow);
        Assert.Equal("-899", Bar(nearest).GetChild("losehp").text);
        Assert.Equal("101", Bar(nearest).GetChild("hpNow").text);
        Assert.Equal(10.1, Bar(nearest).GetChild("bloodbar").asProgress.value, 3);

        string log = World.Log(() =>
        {
            Host.PressKey(KeyCode.Alpha1);
            Host.Step();
        });
        Assert.Contains("1技能CD中", log);
        Assert.Equal(101f, nearest.CCS.HPNow);
        Assert.InRange(UIHost.Find("Skillbar").asProgress.value, 0, 50);
    }

    [Fact]
    public void SkillWithNoEnemyInRangeLogsAndStartsNoCooldown()
    {
        StateXian player = World.StartLevel();
        foreach (int id in new[] { 181022, 183012 })
            World.Find(id).SetTransform(player.Position + new Vector3(31, 0, 0), 0);

        string log = World.Log(() =>
        {
            Host.PressKey(KeyCode.Alpha2);
            Host.Step();
            Host.PressKey(KeyCode.Alpha3);
            Host.Step();
        });
        Assert.Equal(2, log.Split("技能没有找到目标").Length - 1);
        Assert.DoesNotContain("技能CD中", log);
    }

    [Fact]
    public void MonsterNoticesChasesAndAttacksThePlayerThenGoesHome()
    {
        StateXian player = World.StartLevel();
        StateBehaviour monster = World.Find(181022);
        Vector3 home = new Vector3(50, 0, 62);

        // Inside its FieldRange 5 but outside its melee range 2.
        player.SetTransform(monster.Position + new Vector3(0, 0, -4.5f), 0);
        Host.Advance(3f);
        Assert.True(monster.Position.Distance_IgnoreHeight(player.Position) < 3f);
        // Each hit does Atk 100 + skill 10 - Def 2.
        Assert.True(player.CCS.HPNow < 20000f);
        Assert.Equal(0f, (20000f - player.CCS.HPNow) % 108);

        // Beyond its TrackRange 20 from home, it gives up and walks back.
        player.SetTransform(home + new Vector3(0, 0, -25), 0);
        Host.Advance(8f);
        Assert.True(monster.Position.Distance_IgnoreHeight(home) <= 5.1f);
    }

    [Fact]
    public void KilledMonsterLosesItsBarShowsItsCorpseAndIsRemovedAfter5s()
    {
        StateBehaviour monster = StartWithNearestEnemy();
        long index = monster.CCS.ObjIndex;
        monster.CCS.HPNow = 1;

        Host.PressKey(KeyCode.Alpha1);
        Host.Advance(2f);
        Assert.True(monster.IsDie());
        Assert.Equal(0f, monster.CCS.HPNow);
        Assert.Null(monster.GetComponentInChildren<HudItem>());
        Assert.False(monster.Body.IsShowModel());
        Assert.Equal("Enemies 1g2", UIHost.Find("FUIWindGame/Title/numtxt").text);
        // The corpse is knocked back 5 units a second for its first half second, less the
        // frames its model takes to load, then stays.
        Host.Advance(1f);
        Transform corpse = monster.Body.GetComponentInChildren<Rigidbody>().transform;
        float pushed = Vector3.Distance(corpse.position, monster.Body.transform.position);
        Assert.InRange(pushed, 2f, 2.6f);

        Host.Advance(3f);
        Assert.Equal(pushed, Vector3.Distance(corpse.position, monster.Body.transform.position));
        Assert.NotNull(Singleton<EntityManager>.Instance.FindSB(index));
        Host.Advance(1f);
        Assert.Null(Singleton<EntityManager>.Instance.FindSB(index));
        Assert.True(monster == null);
        // The corpse waits in its pool for the next death of that model.
        Assert.False(corpse == null);
        Assert.False(corpse.gameObject.activeSelf);

        // An enemy that never got a bar dies and goes the same way.
        EntityData.CCS ccs = new EntityData.CCS { ObjIndex = 100, ObjType = EntityData.CCS.OBJType.Monster, Camp = 2, HPMax = 100 };
        ccs.SetTrans(World.Player.Position + new Vector3(0, 0, 5), 0);
        Singleton<EntityManager>.Instance.CreateEntity(ccs).Do_Kill(true, World.Player.Position);
        Host.Advance(5.1f);
        Assert.Null(Singleton<EntityManager>.Instance.FindSB(100));
    }

    [Fact]
    public void BossDeathDrops18LootWithIconsAndQualityEffects()
    {
        World.Reset();
        Scenes.BuildDebug();
        Host.Advance(1f);

        LevelTests.Kill(World.Find(140998));
        Host.Advance(0.2f);

        StateDrop[] drops = Singleton<EntityManager>.Instance.GetSBAll().OfType<StateDrop>().ToArray();
        Assert.Equal(18, drops.Length);
        foreach (StateDrop drop in drops)
        {
            Assert.Equal(drop.CCS.ObjID.ToString(), drop.gameObject.FindChild<Image>("Icon").sprite.name);
            // The icon and the quality effect.
            Assert.Equal(2, drop.gameObject.FindChild("AnimateObject").transform.childCount);
        }
    }
}
