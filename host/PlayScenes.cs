using System.Linq;
using UnityEngine;
using UnityEngine.PostProcessing;

/// <summary>
/// The scenes that play levels: "GamePlay" (levels 1 to 150, and level 0 once its tutorial is done) and
/// "Tutorial" (levels -1, 0 and 25, whose boards are scene objects built from the levels file).
/// </summary>
public static class PlayScenes
{
    /// <summary>
    /// Hint's inspector data for each of the twelve designs: the grid cell of the cube that moves, before each
    /// move of the scripted solution, and the moves ("1R" swipes cube 1 right, "2U" cube 2 up).
    /// </summary>
    static readonly string[][] solutions =
    {
        new[] { "0", "1R" },                    // 1
        new[] { "0", "1R" },                    // 2 arrow
        new[] { "0,8,1", "1R,2U,1R" },          // 3 moving platform
        new[] { "0,1,8", "1R,1R,2U" },          // 4 fire
        new[] { "3,0", "1U,1R" },               // 5 undo tutorial
        new[] { "6,3", "1U,1R" },               // 6 falling platform
        new[] { "0,3,0", "1D,1U,1R" },          // 7 zombie
        new[] { "6,3,0", "1U,1U,1R" },          // 8 mummy
        new[] { "6,3,0", "1U,1U,1R" },          // 9 hint tutorial, line
        new[] { "1,6,5", "1R,2U,1L" },          // 10 kraken
        new[] { "6,3,0", "1U,1U,1R" },          // 11 raising platform
        new[] { "3,0", "1U,1R" },               // 12 wrath tutorial, fire
    };

    /// <summary>The design a level plays, as the levels file lays them out: 1 to 12 in turn, 115 and 116 the falling platform.</summary>
    static int Design(int level)
    {
        return level == 115 || level == 116 ? 6 : (level - 1) % 12 + 1;
    }

    /// <summary>The tutorial overlays TutorialManager finds by name ("Level" + level) in each scene.</summary>
    static readonly int[] gamePlayOverlays = { 0, 1, 6, 11, 19, 25, 41, 42, 61, 91, 121 };
    /// <summary>The Tutorial scene's levels, in the order of its boards.</summary>
    static readonly int[] tutorialOverlays = { -1, 0, 25 };

    public static void Register()
    {
        Engine.RegisterScene("GamePlay", () => Build(false));
        Engine.RegisterScene("Tutorial", () => Build(true));
    }

    /// <summary>
    /// The order matters as Unity's scene order did: Tutorial shows its board and GamePlay loads the level
    /// before GridManager, ShapeManager and PlatformManager look for the level's objects in their Start.
    /// </summary>
    static void Build(bool tutorial)
    {
        var camera = Scenes.Camera();
        camera.AddComponent<PostProcessingBehaviour>().profile = new PostProcessingProfile();
        camera.AddComponent<PostProcessingController>();
        camera.AddComponent<GameplayCamera>();
        camera.AddComponent<CameraScreenResolution>();

        var boards = tutorial ? Scenes.Make<Tutorial>(t => t.tutorialLevel = new[] { Board(t, 0), Board(t, 1), Board(t, 2) }) : null;
        var play = Scenes.Make<GamePlay>();
        // The reward panel sits in the game-over canvas, whose Animator GameOver finds from it.
        play.Win.transform.SetParent(play.GameOverScreen.transform, false);
        Scenes.Make<GridManager>();
        Scenes.Make<ShapeManager>();
        Scenes.Make<PlatformManager>();
        Scenes.Make<UndoSysytem>();
        if (!tutorial)
        {
            Scenes.Make<Hint>(h =>
            {
                h.hintOrder = new string[150];
                h.hintDirection = new string[150];
                for (int i = 0; i < 150; i++)
                {
                    var solution = solutions[Design(i + 1) - 1];
                    h.hintOrder[i] = solution[0];
                    h.hintDirection[i] = solution[1];
                }
            });
        }
        foreach (var t in new[] { typeof(Wrath), typeof(MovesManager), typeof(TimeManager), typeof(StarManager), typeof(InputManager),
            typeof(TutorialManager), typeof(SpriteManager), typeof(LifeSystem), typeof(BatteryManager), typeof(ShopMenu) })
            Scenes.Make(t.Name, t);
        Engine.Placeholder("Seasons");
        foreach (int level in tutorial ? tutorialOverlays : gamePlayOverlays)
            new GameObject("Level" + level).AddComponent<Animator>();

        // The level being played is loaded last, so its moves and clock are the ones that count.
        if (tutorial)
        {
            foreach (int board in Enumerable.Range(0, tutorialOverlays.Length).OrderBy(b => tutorialOverlays[b] == LevelManager.instance.currentLevel))
                new DeserializedLevelsLoader().generateItems(tutorialOverlays[board], boards.tutorialLevel[board].transform);
        }
    }

    /// <summary>A tutorial level's board, hidden until Tutorial shows the one being played.</summary>
    static GameObject Board(Component owner, int index)
    {
        var board = new GameObject("Tutorial.tutorialLevel[" + index + "]");
        board.transform.SetParent(owner.transform, false);
        board.SetActive(false);
        return board;
    }
}
