/*
 * Builds the scene named by the first argument (default "level") and returns exit code 2 if Build
 * throws ArgumentException. A background thread feeds standard-input lines into a blocking queue,
 * so the main thread keeps stepping frames while waiting for input. Each pass of the main loop
 * runs one queued line as a command, or steps one real-time-paced frame if none is waiting. The
 * loop ends when input is closed and drained, when `quit` is read, or when Host.QuitRequested is
 * set. Input commands step a frame themselves so their effect shows. The dragging flag links Drag
 * and Release across commands.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using WeltaVel;

/// <summary>
/// The start program: the host's part of the Unity player. Builds the chosen scene, runs the frame
/// loop paced to real time (the game's cooldowns use DateTime.Now) and takes one typed command a
/// line from standard input until end of input, `quit` or Application.Quit.
/// </summary>
public static class Program
{
    /// <summary>
    /// The reader thread adds lines here and the main loop takes them. CompleteAdding marks end of
    /// input, so IsCompleted turns true only after every queued line has been taken.
    /// </summary>
    static readonly BlockingCollection<string> lines = new BlockingCollection<string>();
    /// <summary>
    /// Set by the first Drag and cleared by Release, so OnBeginDrag fires once per gesture and
    /// Release does nothing without a drag in progress.
    /// </summary>
    static bool dragging;

    public static int Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        string scene = args.Length > 0 ? args[0] : "level";
        try
        {
            Scenes.Build(scene);
        }
        catch (ArgumentException e)
        {
            Console.Error.WriteLine(e.Message);
            return 2;
        }

        // ReadLine blocks, so it runs off the main thread. IsBackground lets the process exit
        // while this thread is still waiting for input.
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
                lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        // Queued lines run back to back; frames run between them only when a command steps its own
        // frames.
        while (!Host.QuitRequested)
        {
            if (lines.TryTake(out string line))
            {
                if (!Command(line.Trim()))
                    break;
            }
            else if (lines.IsCompleted)
                break;
            else
                Frame();
        }
        return 0;
    }

    /// <summary>Runs one command; false ends the program.</summary>
    static bool Command(string line)
    {
        // RemoveEmptyEntries stops repeated spaces from producing empty arguments. A blank line,
        // or one whose first word starts with '#', is ignored.
        string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0 || parts[0].StartsWith("#"))
            return true;
        switch (parts[0])
        {
            case "key":
                // Enum.TryParse also accepts a numeric value. The key reaches both the game host
                // and the UI stage before one frame runs.
                if (parts.Length < 2 || !Enum.TryParse(parts[1], out KeyCode key))
                {
                    Console.WriteLine("usage: key <KeyCode>");
                    break;
                }
                Host.PressKey(key);
                FairyGUI.UIHost.KeyDown(key);
                Frame();
                break;
            case "drag":
                if (parts.Length < 3)
                {
                    Console.WriteLine("usage: drag <x> <y>");
                    break;
                }
                // Invariant culture makes "0.5" parse the same under any system locale.
                Drag(float.Parse(parts[1], CultureInfo.InvariantCulture), float.Parse(parts[2], CultureInfo.InvariantCulture));
                break;
            case "release":
                Release();
                break;
            case "click":
                // A missing path and an unmatched path print the same message, and a frame is
                // stepped in both cases.
                if (parts.Length < 2 || !FairyGUI.UIHost.Click(parts[1]))
                    Console.WriteLine("click: no shown object " + (parts.Length < 2 ? "" : parts[1]));
                Frame();
                break;
            case "wait":
                // With no argument the wait is one second.
                Wait(parts.Length < 2 ? 1f : float.Parse(parts[1], CultureInfo.InvariantCulture));
                break;
            case "ui":
                Console.Write(FairyGUI.UIHost.Dump());
                break;
            case "scene":
                foreach (GameObject root in Host.Roots)
                    PrintTree(root.transform, 0);
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("commands: key <KeyCode>, drag <x> <y>, release, click <path>, wait <seconds>, ui, scene, quit");
                break;
        }
        return true;
    }

    /// <summary>One frame, then sleep out the rest of its real time.</summary>
    static void Frame()
    {
        Stopwatch watch = Stopwatch.StartNew();
        Host.Step();
        // For example, a 0.02 s FrameTime and a 5 ms step leave 20 - 5 = 15 ms of sleep. A step
        // longer than the frame gives a negative rest and no sleep, so slow frames are not made up
        // later.
        int rest = (int)(Host.FrameTime * 1000 - watch.ElapsedMilliseconds);
        if (rest > 0)
            Thread.Sleep(rest);
    }

    static void Wait(float seconds)
    {
        // Rounds up: 0.05 s at 0.02 s per frame is 2.5, so 3 frames run. Zero or negative seconds
        // run none.
        int frames = Mathf.CeilToInt(seconds / Host.FrameTime);
        for (int i = 0; i < frames && !Host.QuitRequested; i++)
            Frame();
    }

    /// <summary>The joystick's drag events; x and y are screen offsets from its centre.</summary>
    public static void Drag(float x, float y)
    {
        // The joystick is looked up on every call rather than cached.
        UUIRocker rocker = UnityEngine.Object.FindObjectOfType<UUIRocker>();
        if (rocker == null)
        {
            Console.WriteLine("drag: no joystick in this scene");
            return;
        }
        PointerEventData data = new PointerEventData(null);
        // The Vector2 cast drops z. For example, a background at (100, 80) and `drag 30 -10` give
        // a pointer at (130, 70).
        data.position = (Vector2)rocker.UIBG.rectTransform.position + new Vector2(x, y);
        if (!dragging)
        {
            ((IBeginDragHandler)rocker).OnBeginDrag(data);
            dragging = true;
        }
        ((IDragHandler)rocker).OnDrag(data);
        Frame();
    }

    public static void Release()
    {
        UUIRocker rocker = UnityEngine.Object.FindObjectOfType<UUIRocker>();
        // With no joystick, or with no drag in progress, Release returns without ending a drag or
        // stepping a frame.
        if (rocker == null || !dragging)
            return;
        PointerEventData data = new PointerEventData(null);
        // The drag ends at the joystick centre, not at the last dragged position.
        data.position = rocker.UIBG.rectTransform.position;
        ((IEndDragHandler)rocker).OnEndDrag(data);
        dragging = false;
        Frame();
    }

    /// <summary>
    /// Prints each object's name indented two spaces per depth, its world position to at most two
    /// decimals, and an [inactive] mark. It recurses into inactive children too.
    /// </summary>
    static void PrintTree(Transform t, int depth)
    {
        Vector3 p = t.position;
        StringBuilder line = new StringBuilder();
        line.Append(' ', depth * 2).Append(t.name);
        line.AppendFormat(CultureInfo.InvariantCulture, " ({0:0.##}, {1:0.##}, {2:0.##})", p.x, p.y, p.z);
        if (!t.gameObject.activeSelf)
            line.Append(" [inactive]");
        Console.WriteLine(line.ToString());
        for (int i = 0; i < t.childCount; i++)
            PrintTree(t.GetChild(i), depth + 1);
    }
}
