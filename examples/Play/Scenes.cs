// Builds the game's three scenes in code through the engine stand-in, as the engine would load them
// from scene files (which are not here; there is no art). The tests build their scenes here too.
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

public static class Scenes
{
    public const int WallLayer = 8;

    public static void Build(string name)
    {
        if (name == "Title") Title();
        else if (name == "SampleScene") Sample();
        else if (name == "EndScene") End();
    }

    public static void Title()
    {
        new GameObject("Menu").AddComponent<Title>();
        var sample = new GameObject("Dropdown Sample").AddComponent<DropdownSample>();
        Engine.SetField(sample, "text", Text("Selection"));
        Engine.SetField(sample, "dropdownWithoutPlaceholder", new GameObject("Dropdown").AddComponent<TMP_Dropdown>());
        var withPlaceholder = new GameObject("Dropdown With Placeholder").AddComponent<TMP_Dropdown>();
        withPlaceholder.value = -1; // the placeholder shows until an option is chosen
        Engine.SetField(sample, "dropdownWithPlaceholder", withPlaceholder);
    }

    /// <summary>
    /// A 24 x 12 level of unit nodes with a wall on each side, exits at its left and right ends and
    /// spawn points above and below the middle; the hero waits at (9, -4) to be dragged onto an exit.
    /// </summary>
    public static void Sample()
    {
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>().orthographicSize = 10; // the hero's clamp: |x| <= 12.78, |y| <= 5
        Grid(new Vector2(24, 12), (new Vector3(-6.5f, 0), new Vector2(1, 6)), (new Vector3(6.5f, 0), new Vector2(1, 6)));

        var manager = new GameObject("GameManager").AddComponent<GameManager>();
        Exit(new Vector3(-11.5f, 0), manager);
        Exit(new Vector3(11.5f, 0), manager);
        manager.listPos = new List<Transform> { Spot("Spawn", new Vector3(1.5f, 4.5f)), Spot("Spawn", new Vector3(1.5f, -4.5f)) };
        manager.mummyPrefab = MummyPrefab();
        manager.playerPrefab = PlayerPrefab();
        var ghost = new GameObject("Ghost") { tag = "GhostTag" };
        ghost.AddComponent<Ghost>();
        ghost.AddComponent<CircleCollider2D>();
        manager.ghosts = new[] { ghost };
        manager.gameUIController = new GameObject("HUD").AddComponent<GameUIController>();
        manager.gameUIController.timerText = Text("Timer");
        manager.gameUIController.mummiesCaughtText = Text("Mummies Caught");

        Object.Instantiate(manager.playerPrefab, new Vector3(9, -4), Quaternion.identity).name = "Hero";
        var trap = Spot("Trap", new Vector3(-9.5f, -4.5f)).gameObject;
        trap.AddComponent<BoxCollider2D>().isTrigger = true;
        trap.AddComponent<TeleportPlayerOnContact>();

        var music = new GameObject("Music");
        var bgm = music.AddComponent<BGMManager>();
        bgm.audioSource = music.AddComponent<AudioSource>();
        bgm.bgmTracks = new[] { new AudioClip("Theme"), new AudioClip("Chase") };
    }

    public static void End()
    {
        var end = new GameObject("End Screen").AddComponent<EndSceneController>();
        end.timeUsedText = Text("Time Used");
        end.mummiesCaughtText = Text("Mummies Caught");
    }

    /// <summary>GridSystem with AStarPathfinding at the origin, unit nodes, and walls on WallLayer.</summary>
    public static GridSystem Grid(Vector2 size, params (Vector3 position, Vector2 size)[] walls)
    {
        var level = new GameObject("Grid");
        var pathfinding = level.AddComponent<AStarPathfinding>(); // before GridSystem, whose Awake looks for it
        var grid = level.AddComponent<GridSystem>();
        (grid.gridWorldSize, grid.nodeRadius, grid.unwalkableMask, pathfinding.grid) = (size, 0.5f, 1 << WallLayer, grid);
        foreach (var wall in walls) Wall(wall.position, wall.size);
        return grid;
    }

    /// <summary>A box on WallLayer, which the grid reads as blocked once it is built or re-read.</summary>
    public static GameObject Wall(Vector3 position, Vector2 size)
    {
        var wall = Box("Wall", position, size, false).gameObject;
        wall.layer = WallLayer;
        return wall;
    }

    public static OnExit Exit(Vector3 position, GameManager manager)
    {
        var exit = Box("Exit", position, new Vector2(0.5f, 0.5f), true).gameObject.AddComponent<OnExit>();
        exit.gameObject.tag = "Exit";
        exit.gameManager = manager;
        return exit;
    }

    public static GameObject MummyPrefab()
    {
        var mummy = Engine.Prefab("Mummy");
        mummy.AddComponent<MummyController>();
        mummy.AddComponent<Rigidbody2D>();
        mummy.AddComponent<Animator>();
        mummy.AddComponent<LineRenderer>();
        Circle(mummy, 0.4f, true);
        return mummy;
    }

    /// <summary>The hero: PutItem (IsPlayer) and PlayerController, with the peel and barrel prefabs.</summary>
    public static GameObject PlayerPrefab()
    {
        var player = Engine.Prefab("Player");
        player.tag = "PlayerTag";
        player.AddComponent<PutItem>().IsPlayer = true;
        var controller = player.AddComponent<PlayerController>();
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        Circle(player, 0.5f, false);

        controller.bananaPeelPrefab = Engine.Prefab("Banana Peel");
        controller.bananaPeelPrefab.AddComponent<BananaPeel>();
        controller.bananaPeelPrefab.AddComponent<PutItem>();
        Circle(controller.bananaPeelPrefab, 0.3f, true);
        controller.barrelPrefab = Engine.Prefab("Barrel");
        controller.barrelPrefab.layer = WallLayer;
        controller.barrelPrefab.AddComponent<Barrel>();
        controller.barrelPrefab.AddComponent<PutItem>();
        controller.barrelPrefab.AddComponent<BoxCollider2D>().size = new Vector2(0.9f, 0.9f);
        return player;
    }

    public static TextMeshProUGUI Text(string name) => new GameObject(name).AddComponent<TextMeshProUGUI>();

    /// <summary>The text shown on the object of that name.</summary>
    public static string Shown(string name) =>
        Object.FindObjectsOfType<TextMeshProUGUI>().First(t => t.name == name).text;

    static Transform Spot(string name, Vector3 position)
    {
        var spot = new GameObject(name);
        spot.transform.position = position;
        return spot.transform;
    }

    static void Circle(GameObject owner, float radius, bool trigger)
    {
        var circle = owner.AddComponent<CircleCollider2D>();
        (circle.radius, circle.isTrigger) = (radius, trigger);
    }

    static Collider2D Box(string name, Vector3 position, Vector2 size, bool trigger)
    {
        var box = Spot(name, position).gameObject.AddComponent<BoxCollider2D>();
        (box.size, box.isTrigger) = (size, trigger);
        return box;
    }
}

/// <summary>The player's hand on the mouse.</summary>
public static class Hand
{
    /// <summary>Presses on the item, moves the mouse to the target over some frames, releases.</summary>
    public static void Drag(GameObject item, Vector3 to, int frames = 10)
    {
        var from = item.transform.position;
        Input.mousePosition = Camera.main.WorldToScreenPoint(from);
        Input.PressMouse();
        for (int i = 1; i <= frames; i++)
        {
            Input.mousePosition = Camera.main.WorldToScreenPoint(from + (to - from) * ((float)i / frames));
            Engine.Step();
        }
        Input.ReleaseMouse();
    }
}
