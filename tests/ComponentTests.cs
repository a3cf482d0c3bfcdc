/*
 * Exercises the art-side components one at a time, each on fresh objects after World.Reset, by
 * advancing the test host's clock and checking transforms, active flags, renderer lists and
 * command buffers. Near compares vectors within a tolerance, because motion integrated frame by
 * frame never lands exactly. Child builds a named child carrying one component, and the shadow
 * tests use it to assemble models. Several facts pin numbers that follow from the component
 * settings, such as a curve's height at half time, a ping-pong's turning point or an effect's
 * lifetime divided by its speed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using WeltaVel;
using Xunit;

/// <summary>Job 11: the components placed on art, each on an object and driven by frames.</summary>
public class ComponentTests
{
    /// <summary>
    /// Compares by distance rather than per axis, so the tolerance bounds the whole error; on
    /// failure the message prints both vectors.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) =>
        Assert.True(Vector3.Distance(expected, actual) <= tolerance, $"expected {expected}, got {actual}");

    static T Child<T>(GameObject parent, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        // worldPositionStays false keeps the new object's default local pose, so it sits at its
        // parent's origin.
        go.transform.SetParent(parent.transform, false);
        return go.AddComponent<T>();
    }

    /// <summary>An art model whose shadow comes from one mesh.</summary>
    static MCShadowRender ShadowModel(out MeshRenderer mesh)
    {
        GameObject model = new GameObject("Model");
        mesh = Child<MeshRenderer>(model, "Mesh");
        MCShadowRender shadow = model.AddComponent<MCShadowRender>();
        // An empty ignore list, so the model's single mesh is not excluded from its shadow.
        shadow.IgnoreShadow = new List<Transform>();
        return shadow;
    }

    [Fact]
    public void DelayPlayEffectHidesItsEffectsOnEnableAndShowsThemOnceAfterTheDelay()
    {
        World.Reset();
        GameObject fx = new GameObject("fx"), owner = new GameObject("owner");
        // The owner stays inactive while its fields are set, so the enable that follows sees the
        // delay and the effects. The null slot checks that an empty entry is skipped.
        owner.SetActive(false);
        DelayPlayEffect delay = owner.AddComponent<DelayPlayEffect>();
        delay.time = 0.5f;
        delay.effects = new[] { null, fx };
        owner.SetActive(true);

        // Hidden at once on enable, still hidden at 0.4 s, and shown once the 0.5 s delay has
        // passed.
        Assert.False(fx.activeSelf);
        Host.Advance(0.4f);
        Assert.False(fx.activeSelf);
        Host.Advance(0.2f);
        Assert.True(fx.activeSelf);
        // Turning fx off by hand after it has shown must stick: the effects are shown only once
        // per enable.
        fx.SetActive(false);
        Host.Step();
        Assert.False(fx.activeSelf);

        // A disable and enable restarts the cycle. fx is hidden again although it was active, then
        // shown after the delay.
        owner.SetActive(false);
        fx.SetActive(true);
        owner.SetActive(true);
        Assert.False(fx.activeSelf);
        Host.Advance(0.6f);
        Assert.True(fx.activeSelf);
    }

    [Fact]
    public void TransformLookAtCameraTurnsItsFrontToTheCamera()
    {
        World.Reset();
        Camera cam = new GameObject("cam").AddComponent<Camera>();
        // With the camera at x 10 and the board at the origin, the test expects forward along -x,
        // pointing away from the camera.
        cam.transform.position = new Vector3(10, 0, 0);
        TransformLookAtCamera board = new GameObject("board").AddComponent<TransformLookAtCamera>();
        board.SetCamera(cam);
        Host.Step();
        Near(new Vector3(-1, 0, 0), board.transform.forward);
    }

    [Fact]
    public void TransformRunCurveArcsToItsTargetThenDestroysItself()
    {
        World.Reset();
        Transform from = new GameObject("from").transform, to = new GameObject("to").transform;
        to.position = new Vector3(10, 0, 0);
        TransformRunCurve curve = new GameObject("curve").AddComponent<TransformRunCurve>();
        curve.from = from;
        curve.to = to;
        curve.mF1 = 2;

        // At half time the object is expected halfway along x at 5, raised to about 3.39 by the
        // arc; just after one second it sits on the target.
        Host.Advance(0.5f);
        Near(new Vector3(5, 3.39f, 0), curve.transform.position, 0.05f);
        Host.Advance(0.55f);
        Near(to.position, curve.transform.position);
        // Reaching the target does not remove the object at once: it is still there at 1.05 s and
        // destroyed by 1.35 s.
        Assert.True(curve.gameObject != null);
        Host.Advance(0.3f);
        Assert.True(curve.gameObject == null);
    }

    [Fact]
    public void TransformRunMovePingPongsInItsOwnSpaceStopsAfterItsDelayAndRestarts()
    {
        World.Reset();
        GameObject ping = new GameObject("ping"), stop = new GameObject("stop");
        // ping is turned 90 degrees about y, so its local forward is world +x while stop moves
        // along world +z; the move is applied in each object's own space.
        ping.transform.rotation = Quaternion.Euler(0, 90, 0);
        TransformRunMove pingMove = ping.AddComponent<TransformRunMove>();
        pingMove.moveSpeed = 3;
        pingMove.isPingpang = true;
        pingMove.乒乓时间_秒 = 0.5f;
        TransformRunMove stopMove = stop.AddComponent<TransformRunMove>();
        stopMove.moveSpeed = 3;
        stopMove.isDelayStop = true;
        stopMove.延迟停止时间_秒 = 0.5f;

        // At speed 3 for 0.5 s each has gone about 1.5. ping then turns back, so 0.3 s later it is
        // near 1.5 - 0.9 = 0.6, while stop has halted at its 0.5 s delay.
        Host.Advance(0.5f);
        Near(new Vector3(1.5f, 0, 0), ping.transform.position, 0.11f);
        Near(new Vector3(0, 0, 1.5f), stop.transform.position, 0.11f);
        Host.Advance(0.3f);
        Near(new Vector3(0.6f, 0, 0), ping.transform.position, 0.21f);
        Near(new Vector3(0, 0, 1.5f), stop.transform.position, 0.11f);

        // ReStart puts ping back at its local origin; 0.2 s later, at speed 3, it is again about
        // 0.6 out.
        pingMove.ReStart();
        Assert.Equal(Vector3.zero, ping.transform.localPosition);
        Host.Advance(0.2f);
        Near(new Vector3(0.6f, 0, 0), ping.transform.position, 0.11f);
    }

    [Fact]
    public void TransformRunRotateStopsSpinningAfterItsDelay()
    {
        World.Reset();
        TransformRunRotate spin = new GameObject("spin").AddComponent<TransformRunRotate>();
        // At 90 degrees a second the yaw is about 45 after 0.5 s and about 90 when the one-second
        // delay stops it; after that it holds exactly.
        spin.rotateSpeed = 90;
        spin.isDelayStop = true;
        spin.延迟停止时间_秒 = 1;

        Host.Advance(0.5f);
        Assert.Equal(45, spin.transform.eulerAngles.y, tolerance: 4);
        Host.Advance(1f);
        float stopped = spin.transform.eulerAngles.y;
        Assert.Equal(90, stopped, tolerance: 4);
        Host.Advance(0.5f);
        Assert.Equal(stopped, spin.transform.eulerAngles.y);
    }

    [Fact]
    public void MCShadowRenderGathersMeshesThenSkinnedMeshesMinusTheIgnoredOnes()
    {
        World.Reset();
        GameObject model = new GameObject("Model");
        SkinnedMeshRenderer skin = Child<SkinnedMeshRenderer>(model, "Skin");
        MeshRenderer body = Child<MeshRenderer>(model, "Body");
        MeshRenderer cape = Child<MeshRenderer>(body.gameObject, "Cape");
        // An inactive renderer is expected to be left out of the list.
        Child<MeshRenderer>(model, "Off").gameObject.SetActive(false);
        MCShadowRender shadow = model.AddComponent<MCShadowRender>();
        shadow.IgnoreShadow = new List<Transform> { cape.transform };
        // The expected order puts mesh renderers first and skinned ones after; cape is dropped
        // because it lies under the model and is listed in IgnoreShadow.
        Assert.Equal(new Renderer[] { body, skin }, shadow.GetShadowRenders());

        // An ignored object outside the model: the list is matched by name instead, with an error.
        GameObject other = new GameObject("Other");
        MeshRenderer otherBody = Child<MeshRenderer>(other, "Body");
        Child<MeshRenderer>(other, "Cape");
        MeshRenderer hat = Child<MeshRenderer>(other, "Hat");   // more renderers than ignored entries
        MCShadowRender byName = other.AddComponent<MCShadowRender>();
        // cape belongs to the first model, so it cannot match other's children by reference. The
        // test expects a match by name instead: other's Cape is removed and an error is logged, X
        // matches nothing, and hat stays.
        byName.IgnoreShadow = new List<Transform> { cape.transform, new GameObject("X").transform };
        string log = World.Log(() => Assert.Equal(new Renderer[] { otherBody, hat }, byName.GetShadowRenders()));
        Assert.Contains("Other忽略的影子(Cape)，不是自己的子集", log);
    }

    [Fact]
    public void ProjectorShadowDrawsEveryEntitysBodyAndTheTempShadowsEachFrame()
    {
        World.Reset();
        Scenes.BuildDebug();
        Host.Advance(0.2f);
        GameObject go = new GameObject("Shadow");
        go.AddComponent<Projector>();
        Camera cam = go.AddComponent<Camera>();
        ProjectorShadow projector = go.AddComponent<ProjectorShadow>();
        MCShadowRender extra = ShadowModel(out MeshRenderer extraMesh);
        Transform player = World.Player.transform;

        // BindTarget and AddTempOtherShadow are each called twice. Repeats must not duplicate
        // anything: one command buffer, and each renderer drawn once.
        projector.BindTarget(player);
        projector.BindTarget(player);
        projector.AddTempOtherShadow(extra);
        projector.AddTempOtherShadow(extra);
        Host.Step();

        Assert.True(cam.enabled);
        CommandBuffer buffer = Assert.Single(cam.GetCommandBuffers(CameraEvent.BeforeImageEffectsOpaque));
        List<Renderer> bodies = Singleton<EntityManager>.Instance.GetSBAll().SelectMany(sb => sb.Body.GetRender()).ToList();
        // The player's and the boss's bodies carry MCShadowRender; the boxes' do not.
        Assert.Equal(2, bodies.Count);
        // Entity bodies are drawn first and the temporary extra mesh after them, all with the
        // shadow caster material.
        Assert.Equal(bodies.Append(extraMesh), buffer.Draws.Select(d => d.renderer));
        Assert.All(buffer.Draws, d => Assert.Equal("ProjectorShadow/ShadowCaster", d.material.shader.name));
        // After a frame the projector sits 50 units behind the player along -z.
        Near(player.position - new Vector3(0, 0, 50), go.transform.position);

        projector.RemoveTempOtherShadow(extra);
        Host.Step();
        Assert.Equal(bodies, buffer.Draws.Select(d => d.renderer));

        // Discarding the target switches the camera off, so no shadow pass runs.
        projector.DiscardTarget();
        Assert.False(cam.enabled);
    }

    [Fact]
    public void ECDestoryReturnsAnEffectToItsPoolAfterDestoryTimeOverSpeed()
    {
        World.Reset();
        EffectManager effects = Singleton<EffectManager>.Instance;
        // Played at speed 2, the effect is active at 0.4 s and gone by 0.6 s. At speed 1 it is
        // still active at 0.9 s and gone by 1.1 s. Both fit a lifetime of one second divided by
        // speed.
        effects.Play_InWorld(100000006, null, 2f, new Vector3(1, 0, 2), Quaternion.identity, null);
        Host.Step();
        GameObject fx = effects.TransParent.GetChild(0).gameObject;
        Assert.NotNull(fx.GetComponent<ECDestory>());
        Assert.True(fx.activeSelf);
        // The expected y of 0.01 is a small lift on placed effects; the body-binding checks expect
        // the same offset.
        Near(new Vector3(1, 0.01f, 2), fx.transform.position);

        Host.Advance(0.4f);
        Assert.True(fx.activeSelf);
        Host.Advance(0.2f);
        Assert.False(fx.activeSelf);
        // Once pushed back, the effect leaves TransParent for the pool, and the next Play_InWorld
        // of the same ID reuses this very object.
        Assert.NotSame(effects.TransParent, fx.transform.parent);

        effects.Play_InWorld(100000006, null, 1f, Vector3.zero, Quaternion.identity, null);
        Assert.True(fx.activeSelf);
        Host.Advance(0.9f);
        Assert.True(fx.activeSelf);
        Host.Advance(0.2f);
        Assert.False(fx.activeSelf);
    }

    [Fact]
    public void WarningEffectRunsAtOnePlayPerEndTimeWhateverItsLastPlayWas()
    {
        World.Reset();
        Scenes.BuildDebug();
        Host.Advance(0.2f);
        EffectManager effects = Singleton<EffectManager>.Instance;
        PoolModel got = null;
        effects.Play_Warning(1001, 2, 3, 1f, World.Player, 1, Vector3.zero, Quaternion.identity, null);
        PoolFactory<EffectPoolFactory>.Instance.PopAsync("1001", pm => got = pm);
        Host.Step();
        // The Animator is added to the pooled object after its first pop; pushing it back makes it
        // the object the next Play_Warning reuses.
        Animator anim = got.ModelGO.AddComponent<Animator>();
        effects.PushEffect(got);

        // The two size arguments give scale (2, 1, 3), and animator speed is 1 divided by end
        // time: 2 s gives 0.5, and a later 1 s gives 1 whatever the previous speed was.
        effects.Play_Warning(1001, 2, 3, 2f, World.Player, 1, Vector3.zero, Quaternion.identity, null);
        Assert.Equal(new Vector3(2, 1, 3), anim.transform.localScale);
        Assert.Equal(0.5f, anim.speed);
        Host.Advance(2.1f);
        Assert.False(anim.gameObject.activeSelf);
        effects.Play_Warning(1001, 2, 3, 1f, World.Player, 1, Vector3.zero, Quaternion.identity, null);
        Assert.Equal(1f, anim.speed);
    }

    [Fact]
    public void BindInBodyPlacesAnEffectAsItsECBodyTargetSays()
    {
        World.Reset();
        Scenes.BuildDebug();
        Host.Advance(0.2f);
        StateBehaviour player = World.Player, boss = World.Find(140998);
        Transform top = player.Body.GetBodyPartTrans(PartBody.Parts.ETop), world = new GameObject("world").transform;
        EffectManager effects = Singleton<EffectManager>.Instance;

        ECBodyTarget bound = new GameObject("bound").AddComponent<ECBodyTarget>();
        bound.bodyPart = PartBody.Parts.ETop;
        bound.isBindPos = true;
        bound.offsetPos = new Vector3(0, 1, 0);
        // With isBindPos the effect is parented to the player's ETop part at offsetPos plus the
        // 0.01 lift, and it takes the player's layer.
        effects.Bind_InBody(bound.gameObject, world, boss, player);
        Assert.Same(top, bound.transform.parent);
        Near(new Vector3(0, 1.01f, 0), bound.transform.localPosition);
        Assert.Equal(player.gameObject.layer, bound.gameObject.layer);

        ECBodyTarget placed = new GameObject("placed").AddComponent<ECBodyTarget>();
        placed.bodyPart = PartBody.Parts.ETop;
        // Without isBindPos the effect stays under the given world parent and is only moved to the
        // part's position.
        effects.Bind_InBody(placed.gameObject, world, boss, player);
        Assert.Same(world, placed.transform.parent);
        Near(top.position + new Vector3(0, 0.01f, 0), placed.transform.position);

        ECBodyTarget facing = new GameObject("facing").AddComponent<ECBodyTarget>();
        // Facing the attacker points forward from player to boss and places the effect on the
        // collider's edge: position, plus lift, plus direction times radius.
        facing.isFaceToAtker = true;
        effects.Bind_InBody(facing.gameObject, world, boss, player);
        Vector3 toBoss = (boss.Position - player.Position).normalized;
        Near(toBoss, facing.transform.forward);
        Near(player.Position + new Vector3(0, 0.01f, 0) + toBoss * player.Coldr.GetRadius(true), facing.transform.position);

        GameObject lost = new GameObject("lost");
        // A null defender logs an error naming the object and leaves the object unparented.
        string log = World.Log(() => effects.Bind_InBody(lost, world, boss, null));
        Assert.Contains("lost绑定时主角消失了！", log);
        Assert.Null(lost.transform.parent);
    }
}
