using System;
using System.IO;
using System.Reflection;
using FairyGUI;
using GameMain;
using UnityEngine;
using WeltaVel;
using Xunit;

// The game keeps its state in static singletons, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A clean game world for each test: the engine and UI emptied, the game's plain singletons
/// forgotten, frames run as the start program runs them, and the console captured.
/// </summary>
public static class World
{
    public static void Reset()
    {
        Host.Reset();
        UIHost.Reset();
        foreach (Type type in typeof(GameLogic).Assembly.GetTypes())
        {
            for (Type b = type.BaseType; b != null; b = b.BaseType)
            {
                if (b.IsGenericType && !b.ContainsGenericParameters &&
                    (b.GetGenericTypeDefinition() == typeof(Singleton<>) || b.GetGenericTypeDefinition() == typeof(PoolFactory<>)))
                    b.GetField("s_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            }
        }
    }

    /// <summary>Builds the level scene and plays until the player has landed on map 1.</summary>
    public static StateXian StartLevel()
    {
        Reset();
        Scenes.BuildLevel();
        Host.Advance(8f);
        return (StateXian)Player;
    }

    public static StateBehaviour Player => MonoSingleton<CtrlPlayer>.Instance.GetPlayerMain();

    public static StateBehaviour Find(int objID)
    {
        foreach (StateBehaviour sb in Singleton<EntityManager>.Instance.GetSBAll())
            if (sb.CCS.ObjID == objID)
                return sb;
        return null;
    }

    /// <summary>Live components of a type in the whole scene.</summary>
    public static int Count<T>() where T : Component
    {
        int count = 0;
        foreach (GameObject root in Host.Roots)
            count += root.GetComponentsInChildren<T>().Length;
        return count;
    }

    /// <summary>What the game writes to the console while the action runs.</summary>
    public static string Log(Action action)
    {
        TextWriter old = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { action(); }
        finally { Console.SetOut(old); }
        return log.ToString();
    }
}
