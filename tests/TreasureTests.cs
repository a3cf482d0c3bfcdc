/*
 * Walks the player into the level's boxes by joystick and checks what each grants: a fabao joins
 * the ring, the herb raises max HP, and a granted fabao hits a nearby enemy by itself.
 */
using GameMain;
using UnityEngine;
using Xunit;

/// <summary>Jobs 4 and 5: boxes walked into, and the treasures they grant fighting on their own.</summary>
public class TreasureTests
{
    [Fact]
    public void WalkingIntoAFabaoBoxAddsItToTheRingAndRemovesTheBox()
    {
        StateXian player = World.StartLevel();

        Program.Drag(0, -100);
        Host.Advance(1.2f);
        Program.Release();

        Assert.Equal(new[] { 121 }, player.CCS.GetFabaoIDAll());
        Assert.Null(World.Find(1121));
        Assert.NotNull(player.Fabao.GetComponentInChildren<FabaoObj_JianQuan>());
        Assert.Equal(20000f, player.CCS.HPMax);
    }

    [Fact]
    public void WalkingIntoTheHerbBoxRaisesMaxHpBy20Percent()
    {
        StateXian player = World.StartLevel();

        Program.Drag(100, 0);
        Host.Advance(1.2f);
        Program.Release();

        // The herb lifts max HP from 20000 to 24000 (20000 × 1.2) and fills current HP to the new
        // maximum.
        Assert.Equal(24000f, player.CCS.HPMax);
        Assert.Equal(24000f, player.CCS.HPNow);
        Assert.Empty(player.CCS.GetFabaoIDAll());
        Assert.Null(World.Find(2101));
        Assert.NotNull(World.Find(1311));
    }

    [Theory]
    [InlineData(0, -100, 3f)]   // the sword ring, melee
    [InlineData(-100, 0, 8f)]   // the bell, missiles
    public void GrantedFabaoAttacksAnEnemyInRangeWithNoKeyPressed(float dragX, float dragY, float distance)
    {
        StateXian player = World.StartLevel();
        Program.Drag(dragX, dragY);
        Host.Advance(1.2f);
        Program.Release();
        Assert.Single(player.CCS.GetFabaoIDAll());

        WeltaVel.StateBehaviour monster = World.Find(183012);
        // The monster is put on the player's x axis at the given range, 3 for melee and 8 for
        // missiles, so the fabao has a target in reach.
        monster.SetTransform(player.Position + new Vector3(distance, 0, 0), 0);
        Host.Advance(3f);
        Assert.True(monster.CCS.HPNow < 1000f);
    }
}
