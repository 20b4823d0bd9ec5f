/*
 * Exercises the scene end to end: each test builds a fresh GameScene and feeds it the text
 * commands the console host reads. It lets the frames run, then asserts on camera, dog, bar, tile
 * and UI state or on what went to standard output. xUnit makes a new instance of the class for
 * each test, so the Engine.Reset in the scene's constructor gives every test a clean engine. The
 * assembly setting keeps tests from sharing the engine's static lists and input at once. Load
 * stands for the host's first frame, so fields set before it are in place before any Awake or
 * Start runs.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;

// The scene and the engine's frames are shared state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each job of ../shared/JOBS.md, then the rules they rest on, run through the
/// example's scene as the start runs it: commands in, frames run, state read.
/// </summary>
public class SceneTests
{
    private readonly GameScene scene = new GameScene();

    /// <summary>
    /// The first frame, which the start runs when the scene has loaded.
    /// </summary>
    private void Load() => Engine.RunFrame(GameScene.FrameLength);

    /// <summary>
    /// Runs the commands and gives back what they wrote to standard output.
    /// </summary>
    private string Output(params string[] commands) => Output(() => Array.ForEach(commands, scene.Command));

    private static string Output(Action run)
    {
        // Debug.Log writes to Console.Out, so logs land here; Debug.LogError writes to
        // Console.Error and is not captured.
        var output = new StringWriter();
        var standardOutput = Console.Out;
        Console.SetOut(output);
        try
        {
            run();
        }
        finally
        {
            // Restoring in finally keeps a failing command from leaving later tests writing into
            // this writer.
            Console.SetOut(standardOutput);
        }
        return output.ToString();
    }

    private Vector3 Camera => scene.camera.transform.position;

    [Fact]
    public void DraggingKeepsTheGrabbedPointUnderThePointerWithinTheBounds()
    {
        // At size 5 one pixel is 10/600 = 1/60 unit, so dragging 100 px left and down moves the
        // camera 100/60 ≈ 1.667 the other way, and the grabbed origin stays under the pointer.
        Output("mouse 400 300", "down", "mouse 300 200");
        Assert.Equal(1.667f, Camera.x, 0.01f);
        Assert.Equal(1.667f, Camera.y, 0.01f);
        Vector3 grabbed = scene.camera.ScreenToWorldPoint(Input.mousePosition);
        Assert.Equal(0f, grabbed.x, 0.01f);
        Assert.Equal(0f, grabbed.y, 0.01f);

        // A 13.3 by 10 view inside the 30 by 20 bounds stops 8.33 and 5 from the centre.
        Output("up", "mouse 700 500", "down", "mouse 20 20");
        // Grabbing at (700, 500) takes world (6.67, 5), and dragging to (20, 20) would need the
        // camera at (13, 9.67), which the limits cut to (8.33, 5).
        Assert.Equal(8.333f, Camera.x, 0.01f);
        Assert.Equal(5f, Camera.y, 0.01f);
    }

    [Fact]
    public void ScrollingZoomsByScrollSpeedHeldBetweenMinAndMaxZoom()
    {
        // A 0.2 scroll takes the size from 5 to 4; a scroll of 10 would go far below that, so the
        // size stops at the minimum, 2.
        Output("scroll 0.2");
        Assert.Equal(4f, scene.camera.orthographicSize, 0.001f);
        Output("scroll 10");
        Assert.Equal(2f, scene.camera.orthographicSize);

        // Zooming out to maxZoom after a pan re-clamps the wider view into the bounds.
        Output("down", "mouse 100 300", "up", "mouse 400 300", "scroll -10");
        Assert.Equal(10f, scene.camera.orthographicSize);
        Assert.Equal(1.667f, Camera.x, 0.01f);
        Assert.Equal(0f, Camera.y, 0.01f);

        // A zoom range whose widest view outgrows the bounds holds the camera at the upper
        // limits, frame after frame.
        scene.camera.GetComponent<CameraController>().maxZoom = 15f;
        // At size 15 the view is 40 by 30, so the upper limits, 15 − 20 and 10 − 15, are both −5,
        // below the lower ones.
        Output("scroll -10", "run 0.1");
        Assert.Equal(-5f, Camera.x, 0.001f);
        Assert.Equal(-5f, Camera.y, 0.001f);
    }

    [Fact]
    public void HoldingThePointerAtAnEdgePansTowardsItUntilTheBounds()
    {
        // One frame at the right edge moves the camera 0.5. At (5, 595), the top-left since screen
        // y grows upward, the next frame moves x back 0.5 and y up 0.5.
        Output("mouse 799 300");
        Assert.Equal(0.5f, Camera.x, 0.001f);
        Output("mouse 5 595");
        Assert.Equal(0f, Camera.x, 0.001f);
        Assert.Equal(0.5f, Camera.y, 0.001f);
        // Sixty more frames reach the limits of the size-5 view, −8.333 and 5.
        Output("run 2");
        Assert.Equal(-8.333f, Camera.x, 0.01f);
        Assert.Equal(5f, Camera.y, 0.01f);
    }

    [Fact]
    public void NeedsDrainAtTheirRatesAndHealthAndBarsFollow()
    {
        // A tolerance this wide makes every trip end where it starts, so only DogNeeds drains.
        scene.dogMovement.movementTolerance = 100f;
        Load();
        // With the Load frame, 301 frames make 10.03 s, within the tolerance; the drops give 0.1,
        // 0.15, 0.05 and 0.2 per second.
        Output("run 10");
        DogNeeds needs = scene.dogNeeds;
        Assert.Equal(99f, needs.hunger, 0.02f);
        Assert.Equal(98.5f, needs.thirst, 0.02f);
        Assert.Equal(99.5f, needs.tiredness, 0.02f);
        Assert.Equal(98f, needs.needShit, 0.02f);
        Assert.Equal(100f, needs.overallHealth);

        needs.hunger = 30f;
        needs.thirst = 40f;
        needs.tiredness = 20f;
        needs.needShit = 10f;
        Output("run 0.1");
        Assert.Equal(100f - 10f - 7f - 9f - 16f, needs.overallHealth, 0.05f);
        float[] values = { needs.overallHealth, needs.hunger, needs.thirst, needs.tiredness, needs.needShit };
        // Each bar's x scale is its value over 100, in bar order with health first.
        Assert.Equal(values.Select(v => v / 100), scene.bars.Select(b => b.localScale.x));
        Assert.All(scene.bars, b => Assert.Equal(0f, b.pivot.x));
    }

    [Fact]
    public void TheDogWandersInsideItsArea()
    {
        Load();
        // Load plus 45 frames give the dog time to leave the origin, and the asserted range is its
        // 16 by 10 area.
        Output("run 1.5");
        Vector2 position = scene.dogMovement.transform.position;
        Assert.NotEqual(new Vector2(0, 0), position);
        Assert.InRange(position.x, -8f, 8f);
        Assert.InRange(position.y, -5f, 5f);
    }

    [Fact]
    public void ATiredDogSleepsInItsBedUntilRested()
    {
        scene.dogNeeds.tiredness = 15f;
        Load();
        // At 15 the dog must reach the bed at (0, 4) and stay there until tiredness is back near
        // 100 within 11 s.
        Output("run 11");
        Assert.Equal(new Vector3(0, 4, 0), scene.dogMovement.transform.position);
        Assert.Equal(100f, scene.dogNeeds.tiredness, 0.1f);
    }

    [Fact]
    public void ClickingATileLogsItsCellAndType()
    {
        Load();
        // (380, 570) at size 5 with the camera at the origin maps to (−0.33, 4.5), whose floor is
        // cell (−1, 4), inside the dirt patch x −3..2, y 3..6.
        Assert.Equal("Tile at (-1, 4, 0) is of type Dirt", Output("mouse 380 570", "down").Trim());
    }

    [Fact]
    public void TColoursEveryTileByItsTypeAndTAgainPutsTheOriginalsBack()
    {
        TileBase[] Tiles() => scene.tilemap.cellBounds.allPositionsWithin.Select(scene.tilemap.GetTile).ToArray();
        // No Load here: the key command's frame runs Awake and Start before Update sees the key.
        TileBase[] originals = Tiles();
        Output("key T");
        Color Expected(TileBase original) => original.name switch
        {
            "grass" => new Color(0f, 1f, 0f),
            "dirt" => new Color(0.6f, 0.4f, 0.2f),
            _ => Color.white,
        };
        // Every cell in the box is painted, so none is null, and the occupied pair, having no
        // colour entry, is expected white.
        Assert.Equal(originals.Select(Expected), Tiles().Cast<Tile>().Select(t => t.color));
        Assert.Equal(3, originals.Select(Expected).Distinct().Count());
        Output("key T");
        // Tile does not override Equals, so this compares references, and the second T must put
        // back the very same tile objects.
        Assert.Equal(originals, Tiles());
    }

    [Fact]
    public void HoveringTheQuitButtonTintsItUntilThePointerLeaves()
    {
        Load();
        Output("enter");
        Assert.Equal(new Color(0.8f, 0.8f, 0.8f), scene.quitImage.color);
        Output("exit");
        Assert.Equal(Color.white, scene.quitImage.color);
    }

    [Fact]
    public void ClickingQuitEndsTheGame()
    {
        // Main builds its own scene, resetting the engine; it reads "click", and the loop stops
        // before "show", so Show's first line, which starts with camera, never appears.
        Console.SetIn(new StringReader("click\nshow\n"));
        string output = Output(Program.Main);
        Assert.True(Application.quitRequested);
        Assert.DoesNotContain("camera", output);
    }

    [Fact]
    public void TheCanvasIsHalfTheScreenWideAnd30PercentHigh()
    {
        Load();
        // On the 800 by 600 screen this is 400 by 180.
        Assert.Equal(new Vector2(400, 180), scene.canvasRect.sizeDelta);
    }

    [Theory]
    [InlineData(15f, 10f, 10f, 0f, 4f)]
    [InlineData(100f, 10f, 10f, -6f, -3f)]
    [InlineData(100f, 100f, 10f, 6f, -3f)]
    public void TirednessComesBeforeHungerBeforeThirstAndTheSpriteFacesTheWalk(float tiredness, float hunger, float thirst, float x, float y)
    {
        // In the rows, tiredness 15 sends the dog to the bed (0, 4); rested but hungry, to the
        // food (−6, −3); fed and thirsty, to the water (6, −3).
        scene.dogNeeds.tiredness = tiredness;
        scene.dogNeeds.hunger = hunger;
        scene.dogNeeds.thirst = thirst;
        Load();
        Output("run 0.5");
        // Half a second in, the dog is still walking, and flipX is expected only when the target
        // lies left of the start.
        Assert.Equal(x < 0, scene.dogSprite.flipX);
        Output("run 1.5");
        Assert.Equal(new Vector3(x, y, 0), scene.dogMovement.transform.position);
    }

    [Fact]
    public void ADogThatRunsOutOfEnergyMidWalkRestsWhereItIs()
    {
        // At 3 the dog heads for the bed at (0, 4) but stops on the way, between y 1 and 2, and
        // tiredness then climbs while it rests there.
        scene.dogNeeds.tiredness = 3f;
        Load();
        Output("run 3");
        Vector3 position = scene.dogMovement.transform.position;
        Assert.Equal(0f, position.x, 0.001f);
        Assert.InRange(position.y, 1f, 2f);
        Assert.InRange(scene.dogNeeds.tiredness, 20f, 99f);
    }

    [Fact]
    public void AClickOnATileWithNoMappedTypeLogsAnEmptyType()
    {
        Load();
        // After T, the cell under the centred pointer, (0, 0), holds a tile that the mappings do
        // not list, so the logged type is empty.
        Assert.Equal("Tile at (0, 0, 0) is of type", Output("key T", "down").Trim());
    }

    [Fact]
    public void MissingReferencesAreLoggedAsErrorsAndTheRestRuns()
    {
        scene.dogNeeds.interactions = null;
        HoverEffect label = new GameObject("Label").AddComponent<HoverEffect>();
        var errors = new StringWriter();
        var standardError = Console.Error;
        // Output captures only Console.Out, so Console.Error is swapped here to catch
        // Debug.LogError.
        Console.SetError(errors);
        Load();
        Output("run 1");
        label.OnPointerEnter(null);
        Console.SetError(standardError);
        Assert.Equal(new[] { "Image component not found on this GameObject.", "Interactions component is missing or not assigned." },
            errors.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
        // needShit still drains, so DogNeeds keeps updating despite the missing reference.
        Assert.True(scene.dogNeeds.needShit < 100f);
    }
}
