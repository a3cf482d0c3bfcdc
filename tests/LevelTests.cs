/*
 * Drives whole levels through World: each fact starts a fresh level, steers with Program.Drag and
 * Release, moves time with Host.Advance or Host.Step, then reads entities by object ID and the HUD
 * by path. Kills go through Kill, which uses the game's damage path, so waves, the treasure pick
 * and map changes follow as in play.
 */
using FairyGUI;
using GameMain;
using UnityEngine;
using WeltaVel;
using Xunit;

/// <summary>Jobs 1, 2 and 8: the level starts, the joystick moves the player, the level progresses.</summary>
public class LevelTests
{
    [Fact]
    public void LevelStartBindsThePlayerSpawnsAndFliesToMap1()
    {
        StateXian player = World.StartLevel();

        Assert.EndsWith("(*)", player.gameObject.name);
        Assert.Equal(Constant.Layer.PlayerMainLayerId, player.gameObject.layer);
        // Precision 1 rounds the distance to one decimal, so the player must stand within 0.05 of
        // the map 1 start.
        Assert.Equal(0f, Vector3.Distance(Scenes.MapStarts[1], player.Position), 1);
        Assert.True(player.IsStand());
        Assert.NotNull(World.Find(1121));
        Assert.NotNull(World.Find(181022));
        Assert.NotNull(World.Find(183012));
        Assert.Null(World.Find(182022));
        Assert.False(MonoSingleton<GameLogic>.Instance.MapStart.activeSelf);

        Assert.Equal("Map 1", UIHost.Find("FUIWindGame/Title/Leveltxt").text);
        Assert.Equal("Enemies 2g2", UIHost.Find("FUIWindGame/Title/numtxt").text);
        Assert.Equal(3, World.Count<HudItem>());
    }

    [Fact]
    public void PlayerCameraWithoutASceneCameraMakesItsOwnMainCamera()
    {
        World.Reset();
        // After Reset the scene holds no camera, so the camera checked here is one CPlayerCamera
        // made itself.
        CPlayerCamera view = new GameObject("CPlayerCamera").AddComponent<CPlayerCamera>();
        Assert.NotNull(view.GetCamera());
        Assert.Same(view.GetCamera(), Camera.main);
    }

    [Fact]
    public void JoystickRunsThePlayerRelativeToTheCameraAndReleaseStands()
    {
        StateXian player = World.StartLevel();
        Vector3 start = player.Position;

        // Up on the screen is forward for the camera, which looks along yaw -30.
        Program.Drag(0, 100);
        Host.Advance(1f);
        Vector3 moved = player.Position - start;
        Assert.True(player.IsMove());
        // Yaw -30 gives the forward vector (sin -30°, 0, cos -30°) = (-0.5, 0, 0.866); a dot
        // product above 0.99 allows about 8° of drift.
        Assert.True(Vector3.Dot(new Vector3(-0.5f, 0, 0.866f), moved.normalized) > 0.99f);
        // After exactly one second the distance, rounded to a whole number, equals the move speed.
        Assert.Equal(player.GetMoveSpeed(), moved.magnitude, 0);

        Program.Release();
        Vector3 stopped = player.Position;
        Host.Advance(0.5f);
        Assert.True(player.IsStand());
        Assert.Equal(stopped, player.Position);
    }

    [Fact]
    public void ClearedWavesBringTheNextWaveThenTheFabaoPopAndTheNextMap()
    {
        StateXian player = World.StartLevel();
        GameLogic logic = MonoSingleton<GameLogic>.Instance;

        KillAll(181022, 183012);
        // The next wave is due between 0.9 and 1.1 seconds after the last kill, and the two checks
        // bracket it.
        Host.Advance(0.9f);
        Assert.Null(World.Find(182022));
        Host.Advance(0.2f);
        Assert.NotNull(World.Find(182022));
        Assert.Equal("Enemies 2g2", UIHost.Find("FUIWindGame/Title/numtxt").text);

        KillAll(182022, 181000);
        Host.Advance(1.1f);
        Assert.NotNull(World.Find(140998));
        Assert.Equal(3, UIHost.Find("FUIWindFabaoPop/Fabaolist").asList.numChildren);
        // The pop is modal, so the HUD skill bar under it takes no click.
        Assert.False(UIHost.Click("Skillbar"));

        // The middle card is the gourd, 111.
        Assert.True(UIHost.Click("FUIWindFabaoPop/Fabaolist/1"));
        Assert.Contains(111, player.CCS.GetFabaoIDAll());
        // The fabao object appears a frame after the pick, hence the single step.
        Host.Step();
        Assert.Contains(player.Fabao.GetComponentsInChildren<FabaoObj>(), f => f.Table.ID == 111);
        Host.Advance(10f);
        Assert.Equal(0f, Vector3.Distance(Scenes.MapStarts[2], player.Position), 1);
        Assert.DoesNotContain("FUIWindFabaoPop", UIHost.Dump());
        Assert.Equal("Map 2", UIHost.Find("FUIWindGame/Title/Leveltxt").text);

        string log = World.Log(() =>
        {
            KillAll(181001, 140998);
            Host.Advance(1.1f);
        });
        Assert.Contains("通关了", log);

        log = World.Log(() => Kill(player));
        Assert.Contains("你死了", log);
    }

    /// <summary>Kills through the damage rule, as a hit from the player would.</summary>
    public static void Kill(StateBehaviour sb)
    {
        // HP is set to 1 first so that the hit from the damage rule, not the test, ends the entity
        // and raises the same events as combat.
        sb.CCS.HPNow = 1;
        Singleton<DamageManager>.Instance.DamagaCreate(World.Player, 1, 0).Hit(sb, World.Player.Position);
    }

    static void KillAll(params int[] monsterIDs)
    {
        // An ID with no live entity makes Find return null and Kill throw.
        foreach (int id in monsterIDs)
            Kill(World.Find(id));
    }
}
