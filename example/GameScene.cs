/*
 * Builds a whole scene of GameObjects and components in code, then drives it from text commands
 * for the console host and the tests. The constructor resets the engine, so only the components it
 * adds will run. It then sets an 800 by 600 screen and adds a camera with 30 by 20 bounds, a 30 by
 * 20 tilemap with its type, check and colour managers, the dog with needs, movement and
 * interactions, the canvas bars and a quit button. Command turns one line into input and runs one
 * frame, while Run and Show step frames or print state without touching input.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

/// <summary>
/// The scene built in code, as a scene file would hold it, and the user's commands run on it:
/// the host's part, which Unity does in a real build.
/// </summary>
public class GameScene
{
    /// <summary>
    /// One frame advances time by 1/30 s, so one second of game is 30 frames.
    /// </summary>
    public const float FrameLength = 1f / 30f;

    /// <summary>
    /// Public so the tests can read state off these after commands.
    /// </summary>
    public readonly Camera camera;
    public readonly Tilemap tilemap;
    public readonly DogNeeds dogNeeds;
    public readonly DogMovement dogMovement;
    public readonly SpriteRenderer dogSprite;
    public readonly RectTransform canvasRect;
    public readonly RectTransform[] bars;
    public readonly Image quitImage;

    private readonly HoverEffect hoverEffect;
    private readonly QuitGameScript quitGame;

    public GameScene()
    {
        // Reset has to come before any AddComponent: it empties the engine's behaviour list, which
        // AddComponent fills, and clears Camera.main, so the camera made below becomes main.
        Engine.Reset();
        Screen.width = 800;
        Screen.height = 600;
        // The pointer starts at the screen's centre, which maps to world x 0, y 0 while the camera
        // sits at the origin.
        Input.mousePosition = new Vector3(400, 300);

        var cameraObject = new GameObject("Main Camera");
        cameraObject.transform.position = new Vector3(0, 0, -10);
        camera = cameraObject.AddComponent<Camera>();
        // The bounds cover the same 30 by 20 area as the painted cells; at the default size 5 and
        // a 4:3 aspect the view is 13.33 by 10 inside them.
        cameraObject.AddComponent<CameraController>().cameraBounds = Box("Camera Bounds", 30, 20);

        // Grass everywhere, a dirt patch under the bed, and the two bowls' cells occupied.
        var mapObject = new GameObject("Tilemap");
        tilemap = mapObject.AddComponent<Tilemap>();
        Tile grass = NewTile("grass"), dirt = NewTile("dirt"), occupied = NewTile("occupied");
        // x runs from -15 to 14 and y from -10 to 9, 600 cells in all; the dirt rectangle x -3..2,
        // y 3..6 is 24 cells and holds the bed's cell (0, 4).
        for (int x = -15; x < 15; x++)
        {
            for (int y = -10; y < 10; y++)
            {
                tilemap.SetTile(new Vector3Int(x, y, 0), x >= -3 && x <= 2 && y >= 3 && y <= 6 ? dirt : grass);
            }
        }
        // These two overwrite grass only because they come after the fill; they are the cells
        // under the food and water bowls placed at the same coordinates below.
        tilemap.SetTile(new Vector3Int(-6, -3, 0), occupied);
        tilemap.SetTile(new Vector3Int(6, -3, 0), occupied);

        TileType grassType = NewType("Grass"), dirtType = NewType("Dirt"), occupiedType = NewType("Occupied");
        var manager = mapObject.AddComponent<TileTypeManager>();
        manager.tilemap = tilemap;
        manager.tileMappings = new[]
        {
            new TileTypeManager.TileTypeMapping { tile = grass, type = grassType },
            new TileTypeManager.TileTypeMapping { tile = dirt, type = dirtType },
            new TileTypeManager.TileTypeMapping { tile = occupied, type = occupiedType },
        };
        var checker = mapObject.AddComponent<TileChecker>();
        checker.tilemap = tilemap;
        checker.tileTypeManager = manager;
        var colors = mapObject.AddComponent<TileColorManager>();
        colors.tilemap = tilemap;
        colors.tileTypeManager = manager;
        // Only grass and dirt get colours here; the tests expect the occupied tiles to stay white.
        colors.tileTypeColors = new[]
        {
            new TileColorManager.TileTypeColor { type = grassType, color = new Color(0f, 1f, 0f) },
            new TileColorManager.TileTypeColor { type = dirtType, color = new Color(0.6f, 0.4f, 0.2f) },
        };

        var dog = new GameObject("Dog");
        dogSprite = dog.AddComponent<SpriteRenderer>();
        dogNeeds = dog.AddComponent<DogNeeds>();
        dogMovement = dog.AddComponent<DogMovement>();
        var interactions = dog.AddComponent<Interactions>();
        dogNeeds.interactions = interactions;
        // Each bowl and the bed is one Transform given to both Interactions and DogMovement, so
        // both refer to the same positions.
        interactions.foodSource = dogMovement.foodSource = Place("Food Bowl", -6, -3);
        interactions.waterSource = dogMovement.thirstSource = Place("Water Bowl", 6, -3);
        interactions.energySource = dogMovement.sleepSource = Place("Bed", 0, 4);
        // A 16 by 10 box at the origin, spanning x -8..8 and y -5..5.
        dogMovement.movementArea = Box("Movement Area", 16, 10);

        var canvasObject = new GameObject("Canvas");
        var canvas = canvasObject.AddComponent<Canvas>();
        canvasRect = canvasObject.AddComponent<RectTransform>();
        canvasObject.AddComponent<UIManager>().canvas = canvas;
        // The assignments below and Show depend on this order, health at index 0 through shit at
        // 4; each object is named with " Bar" appended, e.g. "Health Bar", and Show prints that
        // name.
        bars = new[] { "Health", "Hunger", "Thirst", "Tiredness", "Shit" }.Select(n => new GameObject(n + " Bar").AddComponent<RectTransform>()).ToArray();
        dogNeeds.healthBar = bars[0];
        dogNeeds.hungerBar = bars[1];
        dogNeeds.thirstBar = bars[2];
        dogNeeds.tirednessBar = bars[3];
        dogNeeds.shitBar = bars[4];

        var quitObject = new GameObject("Quit");
        // Image, HoverEffect and QuitGameScript share one GameObject, so a GetComponent<Image>
        // called from either of the other two finds this image.
        quitImage = quitObject.AddComponent<Image>();
        hoverEffect = quitObject.AddComponent<HoverEffect>();
        hoverEffect.hoverColor = new Color(0.8f, 0.8f, 0.8f);
        quitGame = quitObject.AddComponent<QuitGameScript>();
    }

    /// <summary>
    /// Runs one command: the input it names is set and one frame runs, or it runs or shows.
    /// </summary>
    public void Command(string line)
    {
        // Empty pieces are dropped, so extra spaces do no harm; a blank line gives no words, and
        // FirstOrDefault then yields null.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The invariant culture makes "0.2" parse the same under any locale; a missing word throws
        // IndexOutOfRangeException and a non-number throws FormatException, and both are caught
        // below.
        float Number(int index) => float.Parse(words[index], CultureInfo.InvariantCulture);
        try
        {
            switch (words.FirstOrDefault())
            {
                case null:
                    return;
                case "mouse":
                    Input.mousePosition = new Vector3(Number(1), Number(2));
                    break;
                case "down":
                case "up":
                    // The held state lasts across frames, and the engine reports a press only on
                    // the first held frame, so "down" clicks once, on the frame this command runs.
                    Input.leftButtonHeld = words[0] == "down";
                    break;
                case "scroll":
                    // The scroll and the key last one frame: the engine clears them after the
                    // frame this command runs.
                    Input.scroll = Number(1);
                    break;
                case "key":
                    // Enum.Parse is case-sensitive, so "key t" or an unknown name throws
                    // ArgumentException and prints a bad-command message.
                    Input.keyPressed = Enum.Parse<KeyCode>(words[1]);
                    break;
                case "enter":
                    // The pointer events are called directly on HoverEffect, with no hit test, and
                    // the shared frame still runs afterwards.
                    hoverEffect.OnPointerEnter(new PointerEventData());
                    break;
                case "exit":
                    hoverEffect.OnPointerExit(new PointerEventData());
                    break;
                case "click":
                    quitGame.QuitGame();
                    break;
                case "run":
                    // run and show return before the shared frame step, so they add no frame of
                    // their own.
                    Run(Number(1));
                    return;
                case "show":
                    Console.WriteLine(Show());
                    return;
                default:
                    Console.WriteLine("unknown command: " + line);
                    return;
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            // A bad command runs no frame; exceptions other than the three named propagate to the
            // caller.
            Console.WriteLine("bad command: " + line);
            return;
        }
        // Only input commands reach this line, so each is followed by exactly one frame.
        Engine.RunFrame(FrameLength);
    }

    public void Run(float seconds)
    {
        // For example 1.5 s gives 45 frames and 0.1 s gives 3, while zero or negative seconds run
        // none.
        for (int frame = 0; frame < Math.Round(seconds / FrameLength); frame++)
        {
            Engine.RunFrame(FrameLength);
        }
    }

    public string Show()
    {
        // Cells inside the bounding box that were never painted give null and are skipped. Tiles
        // group by name and colour in order of first appearance, scanning rows from the bottom, so
        // the built scene lists 574 grass, then 2 occupied, then 24 dirt.
        var tiles = tilemap.cellBounds.allPositionsWithin.Select(tilemap.GetTile).Where(t => t != null)
            .GroupBy(t => $"\"{t.name}\" {(t as Tile)?.color}").Select(g => $"  {g.Count()} {g.Key}");
        return string.Join(Environment.NewLine,
            $"camera {camera.transform.position} size {camera.orthographicSize:F2}",
            $"dog {dogMovement.transform.position} flipX {dogSprite.flipX} hunger {dogNeeds.hunger:F2} thirst {dogNeeds.thirst:F2}"
                + $" tiredness {dogNeeds.tiredness:F2} needShit {dogNeeds.needShit:F2} health {dogNeeds.overallHealth:F2}",
            "bars " + string.Join(" ", bars.Select(b => $"{b.name} {b.localScale.x:F3}")),
            $"canvas {canvasRect.sizeDelta}",
            $"quit {quitImage.color}",
            "tiles") + Environment.NewLine + string.Join(Environment.NewLine, tiles);
    }

    private static Transform Place(string name, float x, float y)
    {
        var place = new GameObject(name);
        // z stays 0, so these objects sit on the tile plane, with the camera at z -10.
        place.transform.position = new Vector3(x, y);
        return place.transform;
    }

    private static BoxCollider2D Box(string name, float width, float height)
    {
        // The collider's bounds are centred on its transform at the origin, so 30 by 20 spans x
        // -15..15 and y -10..10.
        var box = Place(name, 0, 0).gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        return box;
    }

    private static Tile NewTile(string name)
    {
        var tile = ScriptableObject.CreateInstance<Tile>();
        tile.name = name;
        tile.sprite = new Sprite();
        return tile;
    }

    /// <summary>
    /// A TileType is a component on its own GameObject, so its name, read through Component.name,
    /// is the name passed here, e.g. Dirt.
    /// </summary>
    private static TileType NewType(string name) => new GameObject(name).AddComponent<TileType>();
}
