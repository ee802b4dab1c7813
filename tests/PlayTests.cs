/*
 * Drives whole levels through the shared Host by feeding it text commands ("wait", "call",
 * "swipe") and checking both the log text each command returns and the live state behind it:
 * singletons, saved preferences and objects in Engine.Objects. Swipe turns a cell index and a side
 * letter into a swipe command aimed at that cell's grid position. Level passes the title,
 * optionally sets LevelsUnlocked, then generates a level and waits for it to appear. The small
 * lookup helpers read positions, active objects, the scene name, preferences and non-public fields
 * found by reflection. Most tests chain several levels in one host, so later steps see progress
 * and counters left by earlier ones.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The play jobs (J4-J12) and the rules play rests on, run through the host's scenes and levels file.</summary>
public class PlayTests
{
    /// <summary>
    /// xUnit makes a new class instance for each test, so each test gets its own Host rooted at a
    /// fresh GUID-named folder under the temp path.
    /// </summary>
    readonly Host host = new Host(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));

    /// <summary>The 9-cell grid (GridManager's positions for TotalGirds 9).</summary>
    static readonly Vector2[] cell =
    {
        new Vector2(-3.1f, 0), new Vector2(-1.55f, 0.89f), new Vector2(0, 1.78f), new Vector2(-1.55f, -0.89f), new Vector2(0, 0),
        new Vector2(1.55f, 0.89f), new Vector2(0, -1.78f), new Vector2(1.55f, -0.89f), new Vector2(3.1f, 0),
    };

    /// <summary>A swipe on the piece at the cell: R(ight) is up-right, U(p) up-left, L(eft) down-left, D(own) down-right.</summary>
    static string Swipe(int at, char side)
    {
        // Any letter other than R, U or L falls through to 330, so 'D' and any mistyped letter
        // both give down-right.
        int angle = side == 'R' ? 30 : side == 'U' ? 150 : side == 'L' ? 210 : 330;
        // Invariant culture keeps the decimal point a dot even when ServiceTests has switched
        // CurrentCulture to de-DE. For example, Swipe(1, 'U') gives "swipe -1.55 0.89 150".
        return string.Format(CultureInfo.InvariantCulture, "swipe {0} {1} {2}", cell[at].x, cell[at].y, angle);
    }

    /// <summary>
    /// Runs the commands in order and joins their outputs, so an assertion can find a line written
    /// by any step of the sequence.
    /// </summary>
    string Run(params string[] commands) { return string.Concat(commands.Select(host.Run)); }

    /// <summary>From the title, straight into a level with the given progress (as the map would, without the battery).</summary>
    string Level(int level, int unlocked = 0)
    {
        // Three seconds is past the title's arrival, which SceneTests sees after 1.5 s and by 2.5
        // s.
        host.Run("wait 3");
        // Set after the title wait and before generating. The default 0 leaves the fresh host's
        // own progress untouched.
        if (unlocked > 0) PlayerManager.Instance.LevelsUnlocked = unlocked;
        // Returns the log of the generate and its wait, so a caller such as J12 can check what the
        // level shows as it opens.
        return Run("call LevelManager.GenerateLevel " + level, "wait 1.5");
    }

    /// <summary>
    /// First throws when no object has the name, and unlike All it also matches inactive objects.
    /// </summary>
    static GameObject Find(string name) { return Engine.Objects.First(g => g.name == name); }
    /// <summary>
    /// Only objects active in the hierarchy count, so cubes hidden by a join or a loss drop out of
    /// Cubes().
    /// </summary>
    static IEnumerable<GameObject> All(string name) { return Engine.Objects.Where(g => g.name == name && g.activeInHierarchy); }
    static Vector2 At(string name) { return Find(name).transform.position; }
    /// <summary>
    /// Positions come back in Engine.Objects order, and tests compare them as ordered arrays.
    /// </summary>
    static Vector2[] Cubes() { return All("Cube(Clone)").Select(g => (Vector2)g.transform.position).ToArray(); }
    static string Scene() { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; }
    static int Pref(string key) { return PlayerPrefs.GetInt(key); }
    /// <summary>
    /// Returns null when no type in the chain declares the field, and it reads public and
    /// non-public instance fields alike.
    /// </summary>
    static object Field(object o, string name)
    {
        // The walk climbs base types because GetField with NonPublic does not return private
        // fields that a base class declares.
        for (var t = o.GetType(); t != null; t = t.BaseType)
            if (t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public) is FieldInfo f) return f.GetValue(o);
        return null;
    }

    [Fact]
    public void J4_TutorialLevelsAreJoinedAndLeadOnToLevelOne()
    {
        // The 31 s wait runs through the intro story that a first play opens with, which
        // SceneTests follows until Tutorial is the next scene.
        var tutorial = Run("wait 3", "call TitleScreen.PlayGame", "wait 31");
        Assert.Contains("scene Tutorial", tutorial);
        Assert.Contains("shown Tutorial.tutorialUI[0]", tutorial);
        // This sends "swipe -3.1 0 30": the left-end piece moves up-right, and a cube hidden in
        // the log is the sign that the two cubes joined.
        Assert.Contains("hidden Cube(Clone)", host.Run(Swipe(0, 'R')));
        Assert.True(ShapeManager._instance.isJoined);
        // The tutorial's first animator must have received the Completed trigger from the join.
        Assert.Contains("Completed", Tutorial.Instance.tutorialAnim[0].triggers);

        Assert.Contains("shown Tutorial.tutorialUI[1]", Run("call Tutorial.GenerateNextTutorial", "wait 1.5"));
        Assert.Contains("hidden Cube(Clone)", Run(Swipe(0, 'D'), Swipe(3, 'R')));
        // Leaving the tutorials lands in GamePlay at level 0, which is played with the same two
        // swipes as the second tutorial.
        Assert.Contains("scene GamePlay", Run("call Tutorial.GenerateLevel", "wait 1.5"));
        Assert.Equal(0, LevelManager.instance.currentLevel);
        Assert.Contains("hidden Cube(Clone)", Run(Swipe(0, 'D'), Swipe(3, 'R')));

        // The house story plays after level 0. Six seconds later GamePlay is back with level 1's
        // tutorial and currentLevel has moved from 0 to 1.
        Assert.Contains("shown Story.HouseDestruction", Run("call GamePlay.PlayHouseAnim", "wait 1"));
        Assert.Contains("shown GamePlay.Level1Tutorial", host.Run("wait 6"));
        Assert.Equal(1, LevelManager.instance.currentLevel);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void J5_LevelOneIsWonWithThreeStarsAndUnlocksLevelTwo()
    {
        Level(1);
        // The test needs input enabled and one move left before the winning swipe. Two
        // SkipTutorial calls and a one-second wait reach that state.
        Run("call GamePlay.SkipTutorial", "call GamePlay.SkipTutorial", "wait 1");
        Assert.False(InputManager.Instance.inputDisable);
        Assert.Equal("1", GamePlay._instance.Moves.text);

        var win = host.Run(Swipe(0, 'R'));
        Assert.Contains("GamePlay.Moves: '0'", win);
        Assert.Contains("hidden Cube(Clone)", win);
        // The clock text must parse as an integer, and here it must be under 30.
        Assert.True(int.Parse(GamePlay._instance.time.text) < 30);
        Assert.Contains("shown GamePlay.Stars[2]", win);
        Assert.Contains("shown GamePlay.Win", host.Run("wait 2"));
        // One winning swipe saves all three rewards, the sticker, a house sticker count of 1 and
        // Levels 1, so the next level is unlocked.
        Assert.Equal(new[] { 1, 1, 1, 1, 1, 1 }, new[] { "Level1LevelReward", "Level1MoveReward", "Level1TimeReward", "Level1Sticker", "HouseStickerCount", "Levels" }.Select(Pref));

        Run("call GamePlay.Next", "wait 1");
        Assert.Equal(2, LevelManager.instance.currentLevel);
        // Level 2 opens with its cubes on the left end and the centre.
        Assert.Equal(new[] { cell[0], cell[4] }, Cubes());
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void EveryShippedLevelLoadsInGamePlay_WithAHintScriptForEachMoveItAllows()
    {
        // With 150 unlocked, GenerateLevel can open every level. The loop reuses one host, so the
        // levels load one after another in the same run.
        Level(1, unlocked: 150);
        for (int level = 1; level <= 150; level++)
        {
            Run("call LevelManager.GenerateLevel " + level, "wait 1.5");
            Assert.Equal("GamePlay", Scene());
            // hintDirection and hintOrder are zero-based with one comma-separated script per
            // level. The number of directions must equal the level's move allowance.
            var moves = Hint.Instance.hintDirection[level - 1].Split(',');
            Assert.Equal(MovesManager.Instance.initialMoves, moves.Length);
            // The first entry of a level's order script is a cell index, and a cube must stand on
            // that cell when the level opens.
            Assert.Contains(cell[int.Parse(Hint.Instance.hintOrder[level - 1].Split(',')[0])], Cubes());
        }
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void LevelTwentyFiveOpensWithItsCharacterTutorialUntilWon_AndLevelOneFiftyLeadsToTheEnding()
    {
        // With 24 unlocked, level 25 is the newest, and it opens in the Tutorial scene with its
        // third tutorial panel instead of in GamePlay.
        Level(25, unlocked: 24);
        Assert.Equal("Tutorial", Scene());
        Assert.True(Find("Tutorial.tutorialUI[2]").activeSelf);
        // The level is won once inside the tutorial and once in GamePlay. The second win logs the
        // Pyramid completion, and after that, generating 25 goes straight to GamePlay.
        Assert.Contains("scene GamePlay", Run(Swipe(0, 'R'), "wait 2", "call Tutorial.GenerateLevel", "wait 1.5"));
        Assert.Contains("analytics: WorldI:Pyramid:Level25:Complete", Run(Swipe(0, 'R'), "wait 2"));
        Run("call LevelManager.GenerateLevel 25", "wait 1.5");
        Assert.Equal("GamePlay", Scene());

        PlayerManager.Instance.LevelsUnlocked = 149;
        // Two swipes, from cell 6 up-left and then from cell 3 up-right, win level 150. That win
        // saves EndStory, and Next then plays the ending story, which returns to the map within 38
        // s.
        Run("call LevelManager.GenerateLevel 150", "wait 1.5", Swipe(6, 'U'), Swipe(3, 'R'), "wait 2");
        Assert.Equal(1, Pref("EndStory"));
        var ending = Run("call GamePlay.Next", "wait 1");
        Assert.Contains("scene Story", ending);
        Assert.Contains("shown Story.StoryEnd", ending);
        Assert.Contains("scene Level", host.Run("wait 38"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void J6_ALostCubeCostsALifeAndReloads_RetryHomeAndPauseDoWhatTheySay()
    {
        // Level 4 is opened with three levels unlocked, and the battery is set to 100 so that its
        // drain can be measured.
        Level(4, unlocked: 3);
        PlayerManager.Instance.BatteryLife = 100;
        var lost = Run(Swipe(0, 'R'), Swipe(1, 'D'));   // into the fire
        Assert.Contains("LevelAttempts:WorldI:House:Level4", lost);
        // The loss costs 5 of the 100, and the level reloads with its cubes back on cells 0 and 8.
        Assert.Equal(95f, PlayerManager.Instance.BatteryLife);
        Assert.Equal(new[] { cell[0], cell[8] }, Cubes());

        // In this call, PauseGame false pauses the game and PauseGame true resumes it.
        Run("wait 1", "call GamePlay.PauseGame false");
        Assert.True(GameManager.instance.isPaused);
        Assert.True(Find("GamePlay.levelSelect").activeSelf);
        var time = GamePlay._instance.time.text;
        host.Run("wait 2");
        Assert.Equal(time, GamePlay._instance.time.text);   // the clock stops while paused
        Run("call GamePlay.PauseGame true", "wait 2");
        Assert.False(GameManager.instance.isPaused);

        // A reload after a move charges another 5 (95 to 90) and restores the opening layout.
        Run(Swipe(0, 'R'), "call GamePlay.Reload false", "wait 1.5");
        Assert.Equal(90f, PlayerManager.Instance.BatteryLife);
        Assert.Equal(new[] { cell[0], cell[8] }, Cubes());
        Assert.Contains("scene Level", host.Run("call GamePlay.Home"));
    }

    [Fact]
    public void J7_PlatformsStepAfterEachMoveCarryingCubes_AndAFallingPlatformDropsOne()
    {
        // On level 3 the moving platform steps one cell per move, so after the first swipe it
        // stands on cell 5.
        Level(3);
        host.Run(Swipe(0, 'R'));
        Assert.Equal(cell[5], At("MovingPlatform(Clone)"));
        host.Run(Swipe(8, 'U'));   // onto the platform, which takes it back to cell 2
        Assert.Equal(cell[2], At("MovingPlatform(Clone)"));
        // The carried cube ends on cell 2 with only its left side open.
        var carried = All("Cube(Clone)").First(g => (Vector2)g.transform.position == cell[2]).GetComponent<Cubes>();
        Assert.Equal(new object[] { false, false, true, false }, new[] { "isUp", "isDown", "isLeft", "isRight" }.Select(f => Field(carried, f)));

        // After one move on level 11 the raising platform is on floor 1.
        Run("call LevelManager.GenerateLevel 11", "wait 1.5", Swipe(6, 'U'));
        var raising = Find("RaisingPlatform(Clone)").GetComponent<RaisingPlatform>();
        Assert.Equal(1, raising.floor);
        // The raised platform stands 0.67 above cell 1's height, compared to three decimals.
        Assert.Equal(cell[1].y + 0.67f, raising.transform.position.y, 3);

        Run("call LevelManager.GenerateLevel 6", "wait 1.5");
        // On level 6, stepping onto the falling platform loses the cube, and the platform is left
        // on cell 2.
        Assert.Contains("LevelAttempts:WorldI:House:Level6", host.Run(Swipe(1, 'R')));   // onto the falling platform
        Assert.Equal(cell[2], At("FallsPlatform(Clone)"));

        Run("call LevelManager.GenerateLevel 3", "wait 1.5");
        // A fresh Fire1 is instantiated and put out with DestroyFire before the move. The platform
        // still steps to cell 5 afterwards.
        UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Fire1")).GetComponent<Fire>().DestroyFire();   // the last fire struck away
        host.Run(Swipe(0, 'R'));
        Assert.Equal(cell[5], At("MovingPlatform(Clone)"));
    }

    [Fact]
    public void J8_EnemiesActOncePerTurnAndDestroyACube()
    {
        Level(7);
        host.Run(Swipe(0, 'D'));
        // The zombie takes one step per player move: it is on cell 4 after the first move and on
        // cell 7 after the second.
        Assert.Equal(cell[4], At("Zombie(Clone)"));
        host.Run(Swipe(3, 'U'));
        Assert.Equal(cell[7], At("Zombie(Clone)"));
        Run("call LevelManager.GenerateLevel 7", "wait 1.5");
        Assert.Contains("LevelAttempts", host.Run(Swipe(0, 'R')));   // into the zombie

        Run("call LevelManager.GenerateLevel 8", "wait 1.5", Swipe(6, 'U'), Swipe(3, 'U'), Swipe(0, 'R'));
        Assert.Equal(cell[3], At("Mummy(Clone)"));   // it moved left against the last move
        Run("call LevelManager.GenerateLevel 8", "wait 1.5", Swipe(6, 'U'));
        Assert.Contains("LevelAttempts", host.Run(Swipe(3, 'R')));   // into the mummy

        Run("call LevelManager.GenerateLevel 10", "wait 1.5");
        var kraken = Find("Kraken(Clone)").GetComponent<Enemy>();
        var states = new List<Enemy.EnemyState>();
        // host.Swipe runs the callback on every frame of the swipe, so states ends up as the
        // kraken's state frame by frame.
        host.Swipe(cell[1].x, cell[1].y, 30, () => states.Add(kraken.GetState()));   // its state at each frame
        // Dropping each state equal to the one before leaves only the changes, which must run
        // Idle, Attack, Move, Stop, Idle.
        Assert.Equal(new[] { Enemy.EnemyState.Idle, Enemy.EnemyState.Attack, Enemy.EnemyState.Move, Enemy.EnemyState.Stop, Enemy.EnemyState.Idle },
            states.Where((state, i) => i == 0 || state != states[i - 1]));
        Assert.Equal(9, states.Count(state => state == Enemy.EnemyState.Move));   // 1.8 units at 12 a second, then it rests
        // This is the kraken's resting place after its strike.
        Assert.Equal(new Vector2(4.33f, 0.72f), At("Kraken(Clone)"));
        Run("call LevelManager.GenerateLevel 10", "wait 1.5");
        Assert.Contains("LevelAttempts", host.Run(Swipe(1, 'D')));   // the cubes meet in the row it strikes

        Run("call LevelManager.GenerateLevel 4", "wait 1.5", Swipe(0, 'R'));
        Assert.Contains("LevelAttempts", host.Run(Swipe(1, 'D')));   // into the fire
    }

    [Fact]
    public void J9_UndoRewindsTheLastMoveAndGivesItBack()
    {
        Level(3);
        // Three undos are granted. The undo below spends one (3 to 2) and gives the move back
        // (moves shown go from 2 to 3).
        PlayerManager.Instance.ReverseCount = 3;
        host.Run(Swipe(0, 'R'));
        Assert.Equal("2", GamePlay._instance.Moves.text);
        Run("call GamePlay.UndoButton", "wait 2");
        // Undo also takes the platform back to cell 2, where level 3 starts it.
        Assert.Equal(cell[2], At("MovingPlatform(Clone)"));
        Assert.Equal(new[] { cell[0], cell[8] }, Cubes());
        Assert.Equal("3", GamePlay._instance.Moves.text);
        Assert.Equal(2, PlayerManager.Instance.ReverseCount);
        // After the undo, the same three swipes still carry the level through to its end screen.
        Assert.Contains("shown GamePlay.GameOverScreen", Run(Swipe(0, 'R'), Swipe(8, 'U'), Swipe(1, 'R')));
    }

    [Fact]
    public void J10_HintShowsTheScriptedMove_AndOffThePathRestartsTheLevelInHintMode()
    {
        Level(11);
        PlayerManager.Instance.HintCount = 3;
        host.Run(Swipe(2, 'L'));   // off the scripted path
        // A swipe that disagrees with the level's hint script sets RESTART.
        Assert.True(Hint.Instance.RESTART);
        // One command names both Hint.HintButton and GamePlay.HintButton. The level restarts with
        // its cubes on cells 6 and 2, hint mode is on, and one of the three hints is spent.
        var restart = Run("call Hint.HintButton; GamePlay.HintButton", "wait 2");
        Assert.Contains("shown Hint U", restart);
        Assert.Equal(new[] { cell[6], cell[2] }, Cubes());
        Assert.True(HintController.Instance.ISHINT);
        Assert.Equal(2, PlayerManager.Instance.HintCount);

        // Making the shown move hides the hint and leaves hint mode.
        Assert.Contains("hidden Hint U", host.Run(Swipe(6, 'U')));
        Assert.False(HintController.Instance.ISHINT);
        Assert.Contains("shown GamePlay.GameOverScreen", Run(Swipe(3, 'U'), Swipe(0, 'R')));
    }

    [Fact]
    public void J11_WrathStrikesAnEnemyAway()
    {
        Level(8);
        PlayerManager.Instance.WrathCount = 2;
        // With two charges, wrath lights the mummy and enters WRATHMODE.
        Assert.Contains("shown Mummy", host.Run("call GamePlay.WrathButton"));
        Assert.True(Wrath.Instance.WRATHMODE);
        var strike = host.Run("swipe 0 0 0");   // a press on the lit mummy
        Assert.Contains("hidden Mummy(Clone)", strike);
        Assert.False(Wrath.Instance.WRATHMODE);
        Assert.False(ShapeManager._instance.isMummy);
        // The strike spends one charge (2 to 1) and clears the mummy flag along with wrath mode.
        Assert.Equal(1, PlayerManager.Instance.WrathCount);
    }

    [Fact]
    public void J12_PowerUpTutorialsUnlockAndGrantTheirPowerUps()
    {
        // With 4 unlocked, level 5 is the newest. It opens its undo tutorial with the badge
        // showing 1.
        Assert.Contains("shown GamePlay.Level5Tutorial", Level(5, unlocked: 4));
        Assert.Equal("1", GamePlay._instance.undoBadgeText.text);
        Assert.Contains("shown GamePlay.UndoImage", Run("call GamePlay.SkipTutorial", "wait 1"));
        // A move after the tutorial shows the gesture prompt, and undoing that move hides it and
        // puts the cube back on cell 3.
        Assert.Contains("shown GamePlay.Level5Gesture", host.Run(Swipe(3, 'U')));
        Assert.Contains("hidden GamePlay.Level5Gesture", Run("call GamePlay.UndoButton", "wait 2"));
        Assert.Equal(cell[3], Cubes()[0]);

        Assert.Contains("shown GamePlay.Level9Tutorial", Run("call LevelManager.GenerateLevel 9", "wait 1.5"));
        // Progress is lowered to 8 after level 9 opens, before its tutorial is skipped.
        PlayerManager.Instance.LevelsUnlocked = 8;
        Assert.Contains("shown GamePlay.Level9Gesture", Run("call GamePlay.SkipTutorial", "wait 1"));
        Assert.Contains("shown Hint U", host.Run("call Hint.HintButton; GamePlay.HintButton"));
        Assert.Contains("hidden Hint U", host.Run(Swipe(6, 'U')));

        Assert.Contains("shown GamePlay.Level12Tutorial", Run("call LevelManager.GenerateLevel 12", "wait 1.5"));
        PlayerManager.Instance.LevelsUnlocked = 11;
        Assert.Contains("shown GamePlay.Level12Gesture2", Run("call GamePlay.SkipTutorial", "wait 1"));
        Assert.Contains("shown Fire1", host.Run("call GamePlay.WrathButton"));
        Assert.Contains("hidden Fire1(Clone)", host.Run("swipe 0 0 0"));

        // All three unlock preferences end at 1, while the counts end at 0.
        Assert.Equal(new[] { 1, 1, 1 }, new[] { "UnlockReverse", "UnlockHint", "UnlockWrath" }.Select(Pref));
        Assert.Equal(new[] { 0, 0, 0 }, new[] { "ReverseCount", "HintCount", "WrathCount" }.Select(Pref));   // each granted one, then used it
    }

    [Fact]
    public void SidesComeFromNeighbouringDots_LineEnds_AndArrows()
    {
        Level(9, unlocked: 9);
        // The cubes are read in Engine.Objects order, so cubes[0] and cubes[1] are the first and
        // second cubes created.
        var cubes = All("Cube(Clone)").Select(g => g.GetComponent<Cubes>()).ToArray();
        Assert.Equal(true, Field(cubes[0], "isUp"));       // the dot on cell 3
        Assert.Equal(false, Field(cubes[0], "isRight"));   // no platform on cell 7
        Assert.Equal(true, Field(cubes[1], "isLeft"));     // the line's End end, back to its Start on cell 0
        Assert.Equal(cell[0], (Vector2)Field(cubes[1], "leftPos"));

        Run("call LevelManager.GenerateLevel 2", "wait 1.5");
        var first = All("Cube(Clone)").First().GetComponent<Cubes>();
        Assert.Equal(true, Field(first, "isRight"));       // the arrow on the empty cell 1
        Assert.Equal(cell[1], (Vector2)Field(first, "rightPos"));
        Assert.Equal(cell[4], (Vector2)Find("Arrow(Clone)").GetComponent<Arrow>().Destination);
    }

    [Fact]
    public void CubesJoinOnlyOnTheSameFloor()
    {
        Level(1);
        Run("call GamePlay.SkipTutorial", "call GamePlay.SkipTutorial", "wait 1");
        // Lifting one cube to floor 1 before the join swipe leaves both cubes on cell 1, unjoined
        // and still active.
        All("Cube(Clone)").Last().GetComponent<Cubes>().Floor = 1;
        host.Run(Swipe(0, 'R'));
        Assert.False(ShapeManager._instance.isJoined);
        Assert.Equal(new[] { cell[1], cell[1] }, Cubes());
    }

    [Fact]
    public void UndoRewindsZombiesThenCubesThenResets()
    {
        Level(7);
        PlayerManager.Instance.ReverseCount = 1;
        host.Run(Swipe(0, 'D'));
        // The undo is started here and then advanced by stepping single frames, so every UndoState
        // it passes through can be recorded.
        host.Call("GamePlay.UndoButton");
        var states = new List<UndoSysytem.UndoState> { UndoSysytem.Instance.GetState() };
        for (int i = 0; i < 120; i++)
        {
            // Up to 120 frames are stepped, and a state is added only when it differs from the
            // last one recorded.
            Engine.Step();
            if (UndoSysytem.Instance.GetState() != states.Last()) states.Add(UndoSysytem.Instance.GetState());
        }
        // The zombie is rewound first, then the cubes, then everything resets to idle. The zombie
        // ends on cell 1, where it stood before the move.
        Assert.Equal(new[] { UndoSysytem.UndoState.Zombie, UndoSysytem.UndoState.Cubes, UndoSysytem.UndoState.Reset, UndoSysytem.UndoState.Idle }, states);
        Assert.Equal(cell[1], At("Zombie(Clone)"));
    }

    [Fact]
    public void HintChecksEachMoveAgainstTheScript_AndRunsOutAtItsEnd()
    {
        Level(8);
        host.Run(Swipe(6, 'U'));
        Assert.False(Hint.Instance.RESTART);   // with a mummy the swipes so far are compared
        host.Run(Swipe(3, 'D'));
        Assert.True(Hint.Instance.RESTART);

        // On level 10, a swipe from cell 1 and then one from cell 6 both match the script.
        Run("call LevelManager.GenerateLevel 10", "wait 1.5", Swipe(1, 'R'));
        Assert.False(Hint.Instance.RESTART);   // next, cube 2 moves from cell 6
        host.Run(Swipe(6, 'U'));
        Assert.False(Hint.Instance.RESTART);

        // Generating a new level clears RESTART.
        Run("call LevelManager.GenerateLevel 1", "wait 1.5");
        Assert.False(Hint.Instance.RESTART);
        Run("call GamePlay.SkipTutorial", "call GamePlay.SkipTutorial", "wait 1", Swipe(0, 'R'));
        Assert.True(Hint.Instance.RESTART);    // the script's moves are all made
        // Level 1's script holds one move. Once it is made, RESTART is set and HintClicked is
        // saved as 1.
        Assert.Equal(1, Pref("HintClicked"));
    }

    [Fact]
    public void StarsComeFromMovesWithinTheLimitAndTimeLeft()
    {
        // These four moves win level 5 with the level and time rewards but without the move reward
        // or the sticker, and the second star stays off.
        Level(5, unlocked: 5);
        PlayerManager.Instance.UnlockReverse = 1;
        Run("call LevelManager.GenerateLevel 5", "wait 1.5", Swipe(3, 'U'), Swipe(0, 'D'), Swipe(3, 'U'), Swipe(0, 'R'), "wait 2");
        Assert.Equal(new[] { 1, 0, 1, 0 }, new[] { "Level5LevelReward", "Level5MoveReward", "Level5TimeReward", "Level5Sticker" }.Select(Pref));
        Assert.False(Find("GamePlay.Stars[1]").activeSelf);

        // Waiting 31 s before the move runs the clock to 0. Level 2 is then won with the level and
        // move rewards but no time reward.
        Run("call LevelManager.GenerateLevel 2", "wait 31", Swipe(0, 'R'), "wait 2");
        Assert.Equal("0", GamePlay._instance.time.text);
        Assert.Equal(new[] { 1, 1, 0 }, new[] { "Level2LevelReward", "Level2MoveReward", "Level2TimeReward" }.Select(Pref));
    }
}
