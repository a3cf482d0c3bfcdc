/*
 * Tests the WeltaVel rules the game relies on, each fact after World.Reset. Ground lays a
 * Map-layer box for ground lookups. Make builds an entity from a CCS placed 5 units up, so
 * creation must drop it to the ground. Listen records the data of every event sent with one ID.
 * The facts cover entity indices and announcements, map height, deletion during iteration, box
 * pickup, coroutine timing, listener order, pooling, queued actions, colliders, body models,
 * death, damage, targeting, and the SetParent and FindChild helpers.
 */
using System.Collections.Generic;
using System.Linq;
using GameMain;
using UnityEngine;
using WeltaVel;
using Xunit;
using CCS = EntityData.CCS;

/// <summary>The WeltaVel rules the jobs rest on: entities, events, coroutines, pools, actions, damage, targets.</summary>
public class FrameworkTests
{
    static EntityManager Entities => Singleton<EntityManager>.Instance;

    /// <summary>Map-layer ground with its top at y 0, from -50 to 150 in x and z.</summary>
    static void Ground()
    {
        GameObject ground = new GameObject("Ground") { layer = Constant.Layer.MapLayerId };
        ground.transform.position = new Vector3(50, -0.5f, 50);
        ground.AddComponent<BoxCollider>().size = new Vector3(200, 1, 200);
    }

    static StateBehaviour Make(CCS.OBJType type, float x, float z, int camp = 2, long index = -1, int objID = 0)
    {
        // A negative index takes the manager's Counter, so default calls get fresh indices. HPMax
        // 100 and Radius 1 are the values the damage and target facts count from.
        CCS ccs = new CCS { ObjIndex = index < 0 ? Entities.Counter : index, ObjType = type, ObjID = objID, Camp = camp, HPMax = 100, Radius = 1 };
        // Created at y 5, so the placement check only sees y 0 if creation snaps the entity to the
        // map.
        ccs.SetTrans(new Vector3(x, 5, z), 0);
        return Entities.CreateEntity(ccs);
    }

    static List<object[]> Listen(int eventID)
    {
        List<object[]> got = new List<object[]>();
        // Keeps each event's argument array, so tests can read its first item, such as an entity
        // index.
        EventManager.Instance.RegisterListener(eventID, data => got.Add(data));
        return got;
    }

    [Fact]
    public void CreateEntityRegistersAnnouncesCountsAndPlacesOnTheGround()
    {
        World.Reset();
        Ground();
        List<object[]> created = Listen(1000);

        StateBehaviour a = Make(CCS.OBJType.Monster, 10, 10);
        Assert.Same(a, Entities.FindSB(0));
        // Event 1000 is sent once, carrying the new index as its first item.
        Assert.Equal(0L, Assert.Single(created)[0]);
        Assert.Equal(new Vector3(10, 0, 10), a.Position);
        Assert.Equal(Constant.Layer.MonsterLayerId, a.gameObject.layer);
        Assert.Equal(1L, Entities.Counter);

        Make(CCS.OBJType.Monster, 20, 20, index: 2);   // a hand-picked index leaves the counter
        Assert.Equal(1L, Entities.Counter);
        Make(CCS.OBJType.Monster, 30, 30);             // index 1; the counter skips the taken 2
        Assert.Equal(3L, Entities.Counter);

        Assert.Same(a, Entities.CreateEntity(a.CCS)); // a known index is updated, not recreated
        // Three creations give three announcements; updating a known index sends none.
        Assert.Equal(3, created.Count);
        Assert.Equal(3, Entities.GetSBAll().Count);
    }

    [Fact]
    public void MapPositionIsTheMapGroundBelowOnNonNegativeXZ()
    {
        World.Reset();
        Vector3 p = new Vector3(10, 3, 10);
        // With no ground the call fails, logs an error and leaves p unchanged.
        Assert.Contains("没有地面的地图区域", World.Log(() => Assert.False(Entities.TryGetMapPostion(ref p))));
        Assert.Equal(new Vector3(10, 3, 10), p);

        Ground();
        GameObject roof = new GameObject("Roof");   // not on the Map layer: not ground
        roof.transform.position = new Vector3(10, 2, 10);
        roof.AddComponent<BoxCollider>();
        // The roof's box lies between p and the ground, yet the result is y 0, so only the Map
        // layer counts.
        Assert.True(Entities.TryGetMapPostion(ref p));
        Assert.Equal(new Vector3(10, 0, 10), p);

        p = new Vector3(-1, 3, 10);                  // over ground, but off the map
        // This failure logs nothing, unlike the no-ground case.
        Assert.Equal("", World.Log(() => Assert.False(Entities.TryGetMapPostion(ref p))));
    }

    [Fact]
    public void DeleteEntityUnregistersAnnouncesAndIsSafeInsideGetSBAll()
    {
        World.Reset();
        Ground();
        List<object[]> removed = Listen(1001);
        StateBehaviour a = Make(CCS.OBJType.Monster, 10, 10);
        Make(CCS.OBJType.Monster, 20, 20);

        // The test expects that deleting every entity inside this loop does not throw.
        foreach (StateBehaviour sb in Entities.GetSBAll())
            Entities.DeleteEntity(sb);
        // An unknown index, 7, is ignored: only 0 and 1 are announced.
        Entities.DeleteEntity(7);

        Assert.Null(Entities.FindSB(0));
        Assert.Empty(Entities.GetSBAll());
        Assert.Equal(new object[] { 0L, 1L }, removed.Select(d => d[0]));
        // Unregistered at once, but the object itself is gone only after a frame passes.
        Assert.False(a == null);
        Host.Step();
        Assert.True(a == null);
    }

    [Fact]
    public void BoxTriggersOnlyForThePlayerOnTheMainPlayerLayer()
    {
        World.Reset();
        Ground();
        StateBehaviour box = Make(CCS.OBJType.Box, 20, 20, camp: 0, objID: 1121);
        StateXian hero = (StateXian)Make(CCS.OBJType.Xian, 10, 10, camp: 1);
        Host.Step();

        hero.SetLayer(Constant.Layer.DefaultLayerId);        // flying
        hero.transform.position = box.Position;
        Host.Step();
        // On the default layer the hero's overlap leaves the box registered.
        Assert.Same(box, Entities.FindSB(box.CCS.ObjIndex));

        // Stepping off the box for a frame first makes the later move a fresh entry onto it.
        hero.transform.position = new Vector3(10, 0, 10);
        Host.Step();
        hero.SetLayer(Constant.Layer.PlayerMainLayerId);
        hero.transform.position = box.Position;
        Host.Step();
        Assert.Null(Entities.FindSB(box.CCS.ObjIndex));
        // Picking up box 1121 gives the hero the single fabao ID 121.
        Assert.Equal(new[] { 121 }, hero.CCS.GetFabaoIDAll());
    }

    [Fact]
    public void CoroutineManagerRunsNowNextFrameAfterTimeAndRepeatsUntilStopped()
    {
        World.Reset();
        CoroutineManager cm = MonoSingleton<CoroutineManager>.Instance;
        int now = 0, next = 0, timed = 0, repeat = 0;
        cm.WaitFrameDoAction(() => now++, 0);
        cm.WaitFrameDoAction(() => next++);
        cm.WaitTimeDoAction(() => timed++, 1f);
        Coroutine every2 = cm.WaitFrameRunAction(() => repeat++, 0, 2);
        // Delay 0 runs at once, and the repeating action also fires on creation; neither the
        // one-frame wait nor the one-second wait has run yet.
        Assert.Equal((1, 0, 0, 1), (now, next, timed, repeat));

        // One frame runs the next-frame action. The repeat, set to every 2 frames, only fires
        // again on the second frame.
        Host.Step();
        Assert.Equal((1, 0, 1), (next, timed, repeat));
        Host.Step();
        Assert.Equal(2, repeat);

        // Once stopped, the repeat stays at 2, and the timed action runs only when its full second
        // has passed.
        cm.StopDoAction(every2);
        Host.Advance(0.9f);
        Assert.Equal((1, 0, 2), (next, timed, repeat));
        Host.Advance(0.1f);
        Assert.Equal((1, 1, 2), (now, timed, repeat));
    }

    [Fact]
    public void EventsRunInRegistrationOrderAndSurviveRemovingTheLastListener()
    {
        World.Reset();
        List<string> order = new List<string>();
        EventManager.EventCallback a = d => order.Add("a" + d[0]);
        EventManager.EventCallback b = d => order.Add("b" + d[0]);
        EventManager.Instance.RegisterListener(7, a);
        EventManager.Instance.RegisterListener(7, b);
        EventManager.Instance.SendEvent(7, 1);

        EventManager.Instance.RemoveListener(7, a);
        EventManager.Instance.SendEvent(7, 2);
        EventManager.Instance.RemoveListener(7, b);
        EventManager.Instance.SendEvent(7, 3);     // no listener left: nothing, no throw
        // Removing a listener from an ID that was never registered is also tolerated.
        EventManager.Instance.RemoveListener(8, a);
        // a runs before b because it registered first.
        Assert.Equal(new[] { "a1", "b1", "b2" }, order);
    }

    [Fact]
    public void PoolLoadsOnceForConcurrentPopsReusesPushedObjectsAndDestroysStrays()
    {
        World.Reset();
        EffectPoolFactory pools = PoolFactory<EffectPoolFactory>.Instance;
        List<PoolModel> got = new List<PoolModel>();
        // Two pops before the pool has loaded share one load, yet each gets its own object, and
        // both are active.
        pools.PopAsync("1001", got.Add);
        pools.PopAsync("1001", got.Add);
        Assert.Empty(got);
        Assert.DoesNotContain("Exception", World.Log(Host.Step));
        Assert.Equal(2, got.Count);
        Assert.NotSame(got[0].ModelGO, got[1].ModelGO);
        Assert.True(got[0].ModelGO.activeSelf);

        // A pushed object is deactivated and handed back by the next pop of the same key.
        pools.Push(got[0]);
        Assert.False(got[0].ModelGO.activeSelf);
        pools.PopAsync("1001", got.Add);           // the pool exists: answered at once
        Assert.Same(got[0].ModelGO, got[2].ModelGO);
        Assert.True(got[2].ModelGO.activeSelf);

        // A model whose key has no pool is destroyed with a log message instead of being stored.
        Assert.Contains("Push.Destroy!", World.Log(() => pools.Push(new PoolModel("Effect_none", got[1].ModelGO))));
        Host.Step();
        Assert.True(got[1].ModelGO == null);
    }

    [Fact]
    public void NonInterruptibleFlightQueuesTheNextActionWhichRunsWhenAnActionFinishes()
    {
        World.Reset();
        Ground();
        StateXian hero = (StateXian)Make(CCS.OBJType.Xian, 10, 10, camp: 1);
        bool landed = false;
        // The flight cannot be interrupted, so the move requested during it waits. While flying,
        // the hero is on the default layer.
        hero.Do_FlyMap(new Vector3(30, 0, 10), 0, () => landed = true);
        hero.Do_MoveToPostion(new Vector3(30, 0, 20));
        Assert.True(hero.IsAction(typeof(XActionFlyMap)));
        Assert.Equal(Constant.Layer.DefaultLayerId, hero.gameObject.layer);

        Host.Advance(3f);
        Assert.True(landed);
        Assert.Equal(Constant.Layer.PlayerMainLayerId, hero.gameObject.layer);
        hero.Do_MoveToPostion(new Vector3(30, 0, 12));   // landed: interruptible, runs at once
        Assert.True(hero.IsMove());

        Host.Advance(3f);                                 // arrives at 12, then the queued move runs
        // The equality is checked to two decimal places: the queued move ends within that of (30,
        // 0, 20), and the hero stands.
        Assert.Equal(0f, Vector3.Distance(new Vector3(30, 0, 20), hero.Position), 2);
        Assert.True(hero.IsStand());

        // A flight that lands, and stands as the level has it, before its sword has loaded
        // leaves no sword behind.
        hero.Do_FlyMap(hero.Position, 0, hero.Do_Stand);
        Host.Advance(0.5f);
        Assert.Null(hero.Body.transform.Find("101(Clone)"));
        Assert.Equal(Vector3.zero, hero.Body.transform.localPosition);
    }

    [Fact]
    public void ColliderIsAZoomedCapsuleUnlessTheModelGivesACapsuleOrBox()
    {
        World.Reset();
        Ground();
        // Zoom 2 gives height 3.6 with the centre at half height, 1.8, which fits a default height
        // of 1.8 scaled by two.
        CCS ccs = new CCS { ObjIndex = 0, ObjType = CCS.OBJType.Monster, Camp = 2, HPMax = 100, Radius = 1, Zoom = 2 };
        ccs.SetTrans(new Vector3(10, 0, 10), 0);
        StateBehaviour big = Entities.CreateEntity(ccs);
        CapsuleCollider capsule = big.Coldr.GetComponent<CapsuleCollider>();
        Assert.Equal(new Vector3(0, 1.8f, 0), capsule.center);
        Assert.Equal(3.6f, capsule.height);

        // A sphere is neither: the default capsule stands in.
        big.Coldr.SetCollider(new GameObject("Model").AddComponent<SphereCollider>());
        Host.Step();
        // After a frame exactly one collider remains, a capsule still centred at 1.8.
        Assert.Equal(new Vector3(0, 1.8f, 0), Assert.Single(big.Coldr.GetComponents<Collider>()).GetComponent<CapsuleCollider>().center);
    }

    [Fact]
    public void BodyModelsSurviveBeingPushedTwiceHiddenAfterwardsAndAWeaponRemoved()
    {
        World.Reset();
        Ground();
        StateBehaviour m = Make(CCS.OBJType.Monster, 10, 10);
        m.CCS.SetModelID(CCS.ModelType.Body, 24112);
        m.CCS.SetModelID(CCS.ModelType.Weapon, 101);
        m.Body.ChangeModel();
        Host.Step();
        GameObject weapon = m.Body.GetModelGO(CCS.ModelType.Weapon);
        // The weapon model hangs on the body's ECenter part.
        Assert.Same(m.Body.GetBodyPartGO(PartBody.Parts.ECenter).transform, weapon.transform.parent);

        // Setting the weapon ID to 0 hides the old weapon object.
        m.CCS.SetModelID(CCS.ModelType.Weapon, 0);
        m.Body.ChangeModel();
        Assert.False(weapon.activeSelf);
        m.CCS.SetModelID(CCS.ModelType.Body, 1);
        m.Body.ChangeModel();
        Host.Step();
        Assert.True(m.Body.GetModelGO(CCS.ModelType.Body).activeSelf);

        // A second DestroyModel must not throw, and showing the model after hiding it restores
        // IsShowModel.
        m.Body.DestroyModel();
        m.Body.DestroyModel();
        m.Body.SetShowModel(false);
        m.Body.SetShowModel(true);
        Assert.True(m.Body.IsShowModel());
    }

    [Fact]
    public void KillMarksDeadOnceIgnoresLaterActionsAndRemovesAfter5s()
    {
        World.Reset();
        Ground();
        List<object[]> dead = Listen(1200), removed = Listen(1001);
        StateBehaviour m = Make(CCS.OBJType.Monster, 10, 10);

        // The second Kill and the later Move and Stand are ignored: the action stays XActionKill,
        // and event 1200 is sent once.
        m.Do_Kill(true, new Vector3(9, 0, 10));
        m.Do_Kill(true, new Vector3(9, 0, 10));
        m.Do_MoveToPostion(new Vector3(20, 0, 10));
        m.Do_Stand();
        Assert.True(m.IsDie());
        Assert.True(m.IsAction(typeof(XActionKill)));
        Assert.Equal(0L, Assert.Single(dead)[0]);

        // Still registered at 4.9 s; removed, with event 1001, by 5.1 s.
        Host.Advance(4.9f);
        Assert.Same(m, Entities.FindSB(0));
        Assert.Empty(removed);
        Host.Advance(0.2f);
        Assert.Null(Entities.FindSB(0));
        Assert.Single(removed);
    }

    [Fact]
    public void DamageIsAtLeastOneAnnouncedAndKillsAtZeroHP()
    {
        World.Reset();
        Ground();
        StateBehaviour atk = Make(CCS.OBJType.Monster, 10, 10, camp: 1);
        StateBehaviour tar = Make(CCS.OBJType.Monster, 12, 10);
        atk.CCS.Atk = 10;
        tar.CCS.Def = 8;
        List<object[]> hits = Listen(1), dead = Listen(1200);
        DamageManager dm = Singleton<DamageManager>.Instance;

        // Atk 10 plus skill 5 minus Def 8 gives 7, so HP drops from 100 to 93, and event 1 carries
        // the target's index 1, type 1 and the 7.
        dm.DamagaCreate(atk, 1, 5).Hit(tar, atk.Position);
        Assert.Equal(93f, tar.CCS.HPNow);
        Assert.Equal(new object[] { 1L, 1, 7 }, Assert.Single(hits));
        // With Def 20 the raw 10 + 5 - 20 is negative, yet one point is still taken, leaving 92.
        tar.CCS.Def = 20;
        dm.DamagaCreate(atk, 1, 5).Hit(tar, atk.Position);
        Assert.Equal(92f, tar.CCS.HPNow);
        dm.DamagaCreate(atk, 2, 500).Hit(tar, atk.Position);   // unknown type
        dm.DamagaCreate(null, 1, 500).Hit(tar, atk.Position);  // no attacker
        // Neither the unknown damage type nor the missing attacker changes HP or sends event 1.
        Assert.Equal(92f, tar.CCS.HPNow);
        Assert.Equal(2, hits.Count);
        Assert.Empty(dead);

        // 500 more than covers the 92 left: HP stops at 0, and the death event is sent once.
        dm.DamagaCreate(atk, 1, 500).Hit(tar, atk.Position);
        Assert.Equal(0f, tar.CCS.HPNow);
        Assert.True(tar.IsDie());
        Assert.Single(dead);
    }

    [Fact]
    public void TargetsAreLiveSelectableEnemiesInRangeNearestKept()
    {
        World.Reset();
        Ground();
        CPlayerTarget targets = new GameObject("Targets").AddComponent<CPlayerTarget>();
        StateBehaviour far = Make(CCS.OBJType.Monster, 15, 10);   // 5: at the edge
        StateBehaviour near = Make(CCS.OBJType.Monster, 12, 10);  // 2
        Make(CCS.OBJType.Monster, 16, 10);                        // 6: out of range
        Make(CCS.OBJType.Monster, 11, 10, camp: 1);              // own camp
        Make(CCS.OBJType.Monster, 11, 10, camp: 0);              // neutral
        Make(CCS.OBJType.Monster, 11, 10).CCS.IsDead = true;
        Make(CCS.OBJType.Monster, 11, 10).CCS.IsCanSelect = false;
        Vector3 c = new Vector3(10, 3, 10);

        // Range 5 includes the entity at exactly 5 and excludes the one at 6, and every filtered
        // entity is dropped. A last argument of -1 returns all, 1 keeps only the nearest, and 0
        // returns none.
        Assert.Equal(new[] { far, near }, targets.GetTargetList(c, 1, 5, -1).OrderBy(t => t.CCS.ObjIndex));
        Assert.Equal(new[] { near }, targets.GetTargetList(c, 1, 5, 1));
        Assert.Empty(targets.GetTargetList(c, 1, 5, 0));

        // near is found at distance 2 although c is 3 units above it, so distance is measured
        // flat; with a range of 1.5 nothing is found.
        Assert.Same(near, targets.GetTargetClosest(c, 1, -1, out float dis));
        Assert.Equal(2f, dis);
        Assert.Null(targets.GetTargetClosest(c, 1, 1.5f, out _));
    }

    [Fact]
    public void SetParentResetsOrKeepsThePoseAndFindChildReachesDeepChildren()
    {
        World.Reset();
        Transform parent = new GameObject("Parent").transform;
        parent.position = new Vector3(5, 0, 0);
        GameObject bone = new GameObject("Bone");
        bone.transform.position = new Vector3(1, 2, 3);
        // A second argument of 1 keeps the world position; the plain overload resets the local
        // pose, putting the bone on the parent at (5, 0, 0).
        bone.SetParent(parent, 1);
        Assert.Equal(new Vector3(1, 2, 3), bone.transform.position);
        bone.SetParent(parent);
        Assert.Equal(new Vector3(5, 0, 0), bone.transform.position);

        GameObject tip = new GameObject("Tip");
        tip.transform.SetParent(new GameObject("Mid").transform, 0);
        tip.transform.parent.SetParent(bone.transform, 0);
        // FindChild is expected to find an inactive child two levels down and to return null for
        // an unknown name.
        tip.SetActive(false);
        Assert.Same(tip, parent.gameObject.FindChild("Tip"));
        Assert.Null(parent.gameObject.FindChild("None"));
    }
}
