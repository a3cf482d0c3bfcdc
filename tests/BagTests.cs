/*
 * Drives the bag demo through the test host and checks its icon loading. OpenBag resets the world,
 * builds the bag scene, clicks the bag button and advances a second so that the window is open and
 * its icons have loaded. The facts then check four things: each list loader holds a texture with
 * one user, IconManager shares one texture per URL and queues calls that arrive while it loads,
 * changing a loader's url moves the reference count, and a failed load is logged without stalling
 * the loads queued behind it.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using Xunit;

/// <summary>Job 10: the bag demo, as `dotnet run --project example -- bag` builds it.</summary>
public class BagTests
{
    /// <summary>
    /// If Find returns an object of another type, this cast throws, so callers must only use it
    /// once the window's list exists.
    /// </summary>
    static GLoader Icon(int item) => (GLoader)UIHost.Find("BagWindow/list/" + item + "/icon");

    static void OpenBag()
    {
        World.Reset();
        Scenes.BuildBag();
        Host.Step();
        Assert.True(UIHost.Click("bagBtn"));
        // One simulated second lets the window open and the asynchronous icon loads complete
        // before any caller asserts.
        Host.Advance(1f);
    }

    [Fact]
    public void BagButtonShowsTheWindowWithItsIconsAndEscapeQuits()
    {
        OpenBag();

        for (int i = 0; i < 10; i++)
        {
            Assert.IsType<MyGLoader>(Icon(i));
            Assert.Equal("i" + i, Icon(i).texture.nativeTexture.name);
            Assert.Equal(1, Icon(i).texture.refCount);
        }
        GLoader first = Icon(0);
        // A second click on an already open window must reuse the same loaders and add no texture
        // reference, so the count stays at 1.
        Assert.True(UIHost.Click("bagBtn"));
        Host.Step();
        Assert.Same(first, Icon(0));
        Assert.Equal(1, first.texture.refCount);

        UIHost.KeyDown(KeyCode.Space);
        Assert.False(Host.QuitRequested);
        UIHost.KeyDown(KeyCode.Escape);
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void IconManagerKeepsOneTexturePerUrlAndCountsItsUsers()
    {
        World.Reset();
        var dropped = new MyGLoader { url = "Icons/i1" };
        dropped.url = null;   // cleared while loading: the late texture is not shown
        var got = new List<NTexture>();
        IconManager.inst.LoadIcon("Icons/i0", got.Add, e => Assert.Fail(e));
        IconManager.inst.LoadIcon("Icons/i0", got.Add, e => Assert.Fail(e));   // queued while the first loads
        Assert.Empty(got);
        // 0.2 seconds is enough for the first i0 load to finish and answer both queued callbacks
        // with the same texture.
        Host.Advance(0.2f);
        IconManager.inst.LoadIcon("Icons/i0", got.Add, e => Assert.Fail(e));   // already loaded: at once

        Assert.Equal(3, got.Count);
        Assert.All(got, t => Assert.Same(got[0], t));
        // Three LoadIcon calls for one URL give one texture whose reference count counts each
        // caller.
        Assert.Equal(3, got[0].refCount);
        Assert.Null(dropped.texture);

        IconManager.inst.LoadIcon("Icons/i2", got.Add, e => Assert.Fail(e));   // the drained queue starts again
        Host.Step();
        Assert.Equal("i2", got[3].nativeTexture.name);
    }

    [Fact]
    public void LoadersShareAndReleaseTextures()
    {
        OpenBag();
        NTexture i0 = Icon(0).texture, i1 = Icon(1).texture;

        Icon(0).url = "Icons/i1";
        Host.Step();
        Assert.Same(i1, Icon(0).texture);
        Assert.Equal(2, i1.refCount);
        Assert.Equal(0, i0.refCount);
    }

    [Fact]
    public void AMissingIconLogsItsErrorAndTheQueueGoesOn()
    {
        World.Reset();
        var missing = new MyGLoader { url = "Icons/missing" };
        var next = new MyGLoader { url = "Icons/i9" };
        // missing is created before next, so next only gets its texture if the failure does not
        // stop the queue.
        string log = World.Log(() => Host.Advance(0.2f));

        Assert.Equal("load Icons/missing failed: no texture at Resources/Icons/missing" + System.Environment.NewLine, log);
        Assert.Null(missing.texture);
        Assert.Equal("i9", next.texture.nativeTexture.name);
    }
}
