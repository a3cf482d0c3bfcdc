/*
 * Builds the debug scene and checks its scripts. The checks cover spawn positions and the player's
 * body model, the log written during start-up, the dump of an effect's components and child names
 * on Space, and the keypad keys that reparent one of three objects under another at that parent's
 * origin.
 */
using GameMain;
using UnityEngine;
using WeltaVel;
using Xunit;

/// <summary>Job 9: the debug scene's scripts, as `dotnet run --project example -- debug` builds them.</summary>
public class DebugSceneTests
{
    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f, $"expected {expected}, got {actual}");

    [Fact]
    public void DebugSceneSpawnsPlayerBossAndBoxesAndLogsTheJsonTime()
    {
        World.Reset();
        // The log is captured across the build and two frames, so anything printed during start-up
        // is included.
        string log = World.Log(() => { Scenes.BuildDebug(); Host.Step(); Host.Step(); });

        StateBehaviour player = World.Player;
        Assert.EndsWith("(*)", player.gameObject.name);
        Assert.Equal(24112, player.CCS.GetModelID(EntityData.CCS.ModelType.Body));
        Near(new Vector3(60, 0, 20), player.Position);
        Near(new Vector3(60, 0, 40), World.Find(140998).Position);
        Near(new Vector3(65, 0, 25), World.Find(1121).Position);
        Near(new Vector3(60, 0, 25), World.Find(1131).Position);
        Assert.Contains("1.6" + System.Environment.NewLine, log);
        Assert.DoesNotContain("Exception", log);
    }

    [Fact]
    public void SpaceLogsTheEffectComponentsAndTheChildNames()
    {
        World.Reset();
        Scenes.BuildDebug();
        Host.Step();
        GameObject debugGO = Object.FindObjectOfType<DebugActive>().debugGO;

        Host.PressKey(KeyCode.Space);
        string log = World.Log(Host.Step);

        // The exact lines and their order are checked. A single ECBodyTarget afterwards shows the
        // dump added no component.
        Assert.Equal(new[] { "DestoryTime:1", "bodyPart:EBottom", "cube:Cube", "sphere:Sphere" },
            log.Split(System.Environment.NewLine, System.StringSplitOptions.RemoveEmptyEntries));
        Assert.Single(debugGO.GetComponents<ECBodyTarget>());
    }

    [Theory]
    [InlineData(KeyCode.Keypad0, "goC", "goB")]
    [InlineData(KeyCode.Keypad1, "goB", "goC")]
    [InlineData(KeyCode.Keypad2, "goA", "goB")]
    [InlineData(KeyCode.Keypad3, "goA", "goC")]
    public void KeypadKeyPutsAnObjectAtItsNewParentsOrigin(KeyCode key, string child, string parent)
    {
        World.Reset();
        Scenes.BuildDebug();
        DebugParent p = Object.FindObjectOfType<DebugParent>();
        // Maps the InlineData names onto DebugParent's three fields.
        Transform Go(string name) => (name == "goA" ? p.goA : name == "goB" ? p.goB : p.goC).transform;

        Host.PressKey(key);
        Host.Step();
        Assert.Same(Go(parent), Go(child).parent);
        Assert.Equal(Vector3.zero, Go(child).localPosition);
    }
}
