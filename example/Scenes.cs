/*
 * Builds the objects of the level, debug or bag scene, chosen by name in Build. The level and
 * debug scenes both start with BuildCommon (ground collider, camera, joystick). BuildLevel then
 * fills GameLogic's container fields with named marker children that carry map, wave and id
 * values. Each holder object stays inactive while its components and fields are set, so its
 * scripts wake only once that wiring exists.
 */
using GameMain;
using UnityEngine;
using UnityEngine.UI;
using WeltaVel;

/// <summary>
/// Builds what each Unity scene of the game would hold. Objects are made inactive, given their
/// components and inspector values, then activated, as Unity loads a saved scene.
/// </summary>
public static class Scenes
{
    /// <summary>Map start points; map 0 is the test floor the player starts on.</summary>
    public static readonly Vector3[] MapStarts = { new Vector3(10, 0, 10), new Vector3(50, 0, 50), new Vector3(100, 0, 100) };

    public static void Build(string scene)
    {
        // The match is exact and case-sensitive; any other name, "Level" included, throws.
        switch (scene)
        {
            case "level": BuildLevel(); break;
            case "debug": BuildDebug(); break;
            case "bag": BuildBag(); break;
            default: throw new System.ArgumentException("unknown scene: " + scene + " (level, debug or bag)");
        }
    }

    /// <summary>The level: ground, camera, joystick and GameLogic with its markers.</summary>
    public static void BuildLevel()
    {
        BuildCommon();
        GameObject logic = new GameObject("GameLogic");
        logic.SetActive(false);
        GameLogic gameLogic = logic.AddComponent<GameLogic>();

        // Each MapStarts entry becomes one child marker whose Map is its index: entry 1 becomes
        // "Map1" at (50, 0, 50).
        gameLogic.MapStart = Child(logic, "MapStart");
        for (int map = 0; map < MapStarts.Length; map++)
            Marker<MapStart>(gameLogic.MapStart, "Map" + map, MapStarts[map]).Map = map;

        gameLogic.CreateMonsterTrans = Child(logic, "CreateMonster");
        // The arguments are map, wave (Bo), monster id and position. The id names the object, so
        // 181022 becomes "Monster181022". Two monsters with the same id would get the same name.
        Monster(gameLogic.CreateMonsterTrans, 1, 1, 181022, new Vector3(50, 0, 62));
        Monster(gameLogic.CreateMonsterTrans, 1, 1, 183012, new Vector3(60, 0, 60));
        Monster(gameLogic.CreateMonsterTrans, 1, 2, 182022, new Vector3(50, 0, 66));
        Monster(gameLogic.CreateMonsterTrans, 1, 2, 181000, new Vector3(42, 0, 62));
        Monster(gameLogic.CreateMonsterTrans, 2, 1, 181001, new Vector3(100, 0, 112));
        Monster(gameLogic.CreateMonsterTrans, 2, 1, 140998, new Vector3(100, 0, 116));

        // 5 from map 1, where the joystick walks the player: the sword ring box (drag 0 -100), the
        // bell box (drag -100 0) and the herb box (drag 100 0).
        gameLogic.CreateBoxTrans = Child(logic, "CreateBox");
        Marker<CreateBox>(gameLogic.CreateBoxTrans, "Box1121", new Vector3(52.5f, 0, 45.67f)).BoxID = 1121;
        Marker<CreateBox>(gameLogic.CreateBoxTrans, "Box1311", new Vector3(45.67f, 0, 47.5f)).BoxID = 1311;
        Marker<CreateBox>(gameLogic.CreateBoxTrans, "Box2101", new Vector3(54.33f, 0, 52.5f)).BoxID = 2101;

        // Activated only after every marker is parented and every field is assigned, so GameLogic
        // never wakes with an empty container.
        logic.SetActive(true);
    }

    /// <summary>The debug scene: the Debug* scripts on their own objects.</summary>
    public static void BuildDebug()
    {
        BuildCommon();
        // These three get no fields, so they are added to active objects and wake at once.
        new GameObject("DebugGameLogic").AddComponent<DebugGameLogic>();
        new GameObject("DebugCreateBox").AddComponent<DebugCreateBox>();
        new GameObject("DebugLitJson").AddComponent<DebugLitJson>();

        GameObject active = new GameObject("DebugActive");
        active.SetActive(false);
        // debugGO gets ECDestory plus a cube and a sphere as children. It is handed to DebugActive
        // before the holder is activated.
        GameObject debugGO = new GameObject("debugGO");
        debugGO.transform.SetParent(active.transform);
        debugGO.AddComponent<ECDestory>();
        GameObject.CreatePrimitive(PrimitiveType.Cube).transform.SetParent(debugGO.transform);
        GameObject.CreatePrimitive(PrimitiveType.Sphere).transform.SetParent(debugGO.transform);
        active.AddComponent<DebugActive>().debugGO = debugGO;
        active.SetActive(true);

        GameObject parent = new GameObject("DebugParent");
        parent.SetActive(false);
        DebugParent debugParent = parent.AddComponent<DebugParent>();
        debugParent.goA = Child(parent, "goA");
        debugParent.goB = Child(parent, "goB");
        debugParent.goC = Child(parent, "goC");
        // goA stays at the parent's origin, while goB and goC sit 2 and 4 units along local x.
        debugParent.goB.transform.localPosition = new Vector3(2, 0, 0);
        debugParent.goC.transform.localPosition = new Vector3(4, 0, 0);
        parent.SetActive(true);
    }

    /// <summary>The bag demo: a UIPanel showing Bag/Main, driven by BagMain.</summary>
    public static void BuildBag()
    {
        GameObject go = new GameObject("BagMain");
        go.SetActive(false);
        // The package and component names are set while the object is inactive, so they are in
        // place before the panel or BagMain runs.
        FairyGUI.UIPanel panel = go.AddComponent<FairyGUI.UIPanel>();
        panel.packageName = "Bag";
        panel.componentName = "Main";
        go.AddComponent<BagMain>();
        go.SetActive(true);
    }

    /// <summary>Ground on the Map layer under all maps, the main camera and the joystick.</summary>
    static void BuildCommon()
    {
        GameObject ground = new GameObject("Ground");
        // The ground is centred at (100, -0.5, 100) and is 400 by 1 by 400. It spans x and z from
        // -100 to 300 with its top at y = 0, which covers every map start.
        ground.layer = Constant.Layer.MapLayerId;
        ground.transform.position = new Vector3(100, -0.5f, 100);
        ground.AddComponent<BoxCollider>().size = new Vector3(400, 1, 400);

        GameObject cam = new GameObject("Main Camera");
        // The "MainCamera" tag is what Camera.main looks up.
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioListener>();

        GameObject rocker = new GameObject("UUIRocker");
        rocker.SetActive(false);
        rocker.AddComponent<Image>();
        UUIRocker uuiRocker = rocker.AddComponent<UUIRocker>();
        // The background is a child of the rocker, and the stick a child of the background. The
        // background is then placed at screen point (150, 150).
        uuiRocker.UIBG = Child(rocker, "UIBG").AddComponent<Image>();
        uuiRocker.UIJoystick = Child(uuiRocker.UIBG.gameObject, "UIJoystick").AddComponent<Image>();
        uuiRocker.UIBG.rectTransform.position = new Vector3(150, 150, 0);
        rocker.SetActive(true);
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        // The child is created at the origin, and false keeps its local transform as made, so
        // callers set its position afterwards.
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    static T Marker<T>(GameObject parent, string name, Vector3 position) where T : Component
    {
        GameObject go = Child(parent, name);
        go.transform.position = position;
        return go.AddComponent<T>();
    }

    static void Monster(GameObject parent, int map, int bo, int monsterID, Vector3 position)
    {
        // Marker returns the added component, so its fields are set while the whole holder is
        // still inactive.
        CreateMonster marker = Marker<CreateMonster>(parent, "Monster" + monsterID, position);
        marker.Map = map;
        marker.Bo = bo;
        marker.MonsterID = monsterID;
    }
}
