/*
 * Runs the built host as a child process and checks what it prints. Each test writes map files
 * into a fresh temp folder and points XDG_CONFIG_HOME there, so prefs.json lands in that folder.
 * It then types a script of commands on stdin and splits stdout at each "> " prompt into screens.
 * xUnit builds a new class instance for each test, so every test starts with no saved progress or
 * settings. Several Play calls inside one test share the folder, so a later run sees what an
 * earlier run saved.
 */
using System.Diagnostics;
using Xunit;

/// <summary>Each test plays the game through the host, as a player types at it, on its own data folder.</summary>
public class GameTests
{
    /// <summary>
    /// One-row board with the player, a gap and two S pieces. Per the assertions below, one right
    /// gives #.PSS# and a second right clears the level.
    /// </summary>
    const string Pair = "######\n#P.SS#\n######";
    /// <summary>
    /// Open board with the player in the middle of row 2 (#..P..#), so each arrow has room to move
    /// one cell before reaching a wall.
    /// </summary>
    const string Field = "#######\n#.....#\n#..P..#\n#.....#\n#.SS..#\n#######";

    /// <summary>
    /// Set once per test instance; every Play call in the same test uses it, which lets save data
    /// carry from one run to the next.
    /// </summary>
    readonly string data = Directory.CreateTempSubdirectory().FullName;

    /// <summary>Runs the host on these maps; item 0 is what it printed at the start, item k what the k-th command printed.</summary>
    string[] Play(string[] maps, params string[] commands)
    {
        // Stderr is redirected and drained (see below) so the host's Debug.Log output doesn't mix
        // into the stdout that the assertions read. Draining also keeps the child from blocking on
        // a full pipe.
        var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "example.dll"));
        for (int i = 0; i < maps.Length; i++)
        {
            // The i-th map goes to mapi.txt and is passed as the i-th path argument;
            // ArgumentList[^1] is the path just added.
            start.ArgumentList.Add(Path.Combine(data, $"map{i}.txt"));
            File.WriteAllText(start.ArgumentList[^1], maps[i]);
        }
        // The stub's Application.persistentDataPath reads this variable, so saves go under
        // data/unity3d/game instead of the user's real config.
        start.Environment["XDG_CONFIG_HOME"] = data;
        using Process host = Process.Start(start);
        host.ErrorDataReceived += (_, _) => { };
        host.BeginErrorReadLine();
        // All commands are sent at once, one per line. Closing stdin then gives the host end of
        // input.
        host.StandardInput.Write(string.Join("\n", commands) + "\n");
        host.StandardInput.Close();
        // ReadToEnd returns only once the host closes stdout, so by then every command's output is
        // in hand.
        string output = host.StandardOutput.ReadToEnd();
        host.WaitForExit();
        // Example: with commands "press Play" and "right", item 1 is what "press Play" printed and
        // item 2 is what "right" printed.
        return output.Split("\n> ");
    }

    [Fact]
    public void StartOpensTheTitle()
    {
        // Item 1 is the output of "wait 4", which is where the title shapes show.
        string[] screens = Play([Pair], "wait 4");
        Assert.Contains("== scene 0", screens[0]);
        Assert.Contains("[PLAY]", screens[0]);
        Assert.Contains("Version: 0.7.5", screens[0]);
        Assert.Contains("Heading x=0 y=0", screens[0]);
        Assert.Contains("music: main theme at 0.80", screens[0]);
        Assert.Contains("Music: 80", screens[0]);
        Assert.Contains("title shapes:", screens[1]);
    }

    [Fact]
    public void PlayStartsTheFirstLevelAndAClearedBoardIsSavedForContinue()
    {
        // Item 1 follows "press Play" (level 1 is scene 2) and item 3 follows the second right,
        // which clears the board. Level 2 (scene 3) then opens with a fresh Pair board.
        string[] screens = Play([Pair, Pair, Pair], "press Play", "right", "right");
        Assert.Contains("== scene 2", screens[1]);
        Assert.Contains("#.PSS#", screens[2]);
        Assert.Contains("sounds: match", screens[3]);
        Assert.Contains("SCORE:", screens[3]);
        Assert.Contains("== scene 3", screens[3]);
        Assert.Contains("#P.SS#", screens[3].Split("== scene 3")[1]);

        // A second run on the same folder: the title now offers Continue, which opens level 2
        // (scene 3). Level select shows level 2 unlocked and level 3 still locked.
        screens = Play([Pair, Pair, Pair], "press Continue", "escape", "press Level Select");
        Assert.Contains("[CONTINUE]", screens[0]);
        Assert.Contains("== scene 3", screens[1]);
        Assert.DoesNotContain("[LEVEL 2] locked", screens[3]);
        Assert.Contains("[LEVEL 3] locked", screens[3]);
    }

    [Fact]
    public void LevelSelectOpensOnlyUnlockedLevels()
    {
        // Pressing locked LEVEL 2 leaves scene 1 (level select) on screen. Back returns to scene
        // 0, and LEVEL 1 opens scene 2.
        string[] screens = Play([Pair, Pair], "press Level Select", "press LEVEL 2", "press Back", "press Level Select", "press LEVEL 1");
        Assert.Contains("[LEVEL 1]", screens[1]);
        Assert.Contains("[LEVEL 2] locked", screens[1]);
        Assert.Contains("== scene 1", screens[2]);
        Assert.Contains("== scene 0", screens[3]);
        Assert.Contains("== scene 2", screens[5]);
    }

    [Fact]
    public void SettingsAndControlsPanelsSlideOneAtATime()
    {
        // x=0 is the shown position and x=-425 the hidden one. Opening Controls hides Settings,
        // and a second Controls press hides Controls again.
        string[] screens = Play([Pair], "press Settings", "press Controls", "press Controls");
        Assert.Contains("Settings Panel x=0", screens[1]);
        Assert.Contains("Controls Panel x=-425", screens[1]);
        Assert.Contains("Settings Panel x=-425", screens[2]);
        Assert.Contains("Controls Panel x=0", screens[2]);
        Assert.Contains("Controls Panel x=-425", screens[3]);
    }

    [Fact]
    public void SettingsApplyAndAreKeptAcrossRuns()
    {
        // Item 5 follows "press Crease Shading" on the title and lists no effects. Item 6 follows
        // "press Play", where all three effects are listed.
        string[] screens = Play([Pair], "set Music 40", "set Quality Low", "press Bloom", "press SSAO", "press Crease Shading", "press Play");
        Assert.Contains("Music Value: 40", screens[1]);
        Assert.Contains("music: main theme at 0.40", screens[1]);
        Assert.Contains("effects:\n", screens[5]);
        Assert.Contains("effects: Bloom ScreenSpaceAmbientOcclusion CreaseShading", screens[6]);

        // No commands: only the start screen is read, to check that the values set in the first
        // run were saved.
        screens = Play([Pair]);
        Assert.Contains("Music: 40", screens[0]);
        Assert.Contains("Quality: Low", screens[0]);
        Assert.Contains("Bloom: on", screens[0]);
        Assert.Contains("Crease Shading: on", screens[0]);
    }

    [Fact]
    public void InvertMovementSwapsTheArrows()
    {
        // From column 3 of row 2, left gives #.P...#. With movement inverted, up gives the same
        // row, so up acts as left.
        Assert.Contains("#.P...#", Play([Field], "press Play", "left")[2]);
        Assert.Contains("#.P...#", Play([Field], "press Invert Movement", "press Play", "up")[3]);
    }

    [Fact]
    public void ClearDataAsksFirstThenClearsTheSave()
    {
        // The first run clears level 1 only to leave a save behind. The second run says No once
        // (the Yes button goes away), then Yes. The third run checks that the cleared save stays
        // cleared.
        Play([Pair, Pair], "press Play", "right", "right");
        string[] screens = Play([Pair, Pair], "press Settings", "press Clear Data", "press No", "press Clear Data", "press Yes");
        Assert.Contains("[CONTINUE]", screens[0]);
        Assert.Contains("[Yes]", screens[2]);
        Assert.DoesNotContain("[Yes]", screens[3]);
        Assert.Contains("[PLAY]", screens[5]);
        Assert.Contains("[PLAY]", Play([Pair, Pair])[0]);
    }

    [Fact]
    public void ArrowsMoveOneCellCountedAndWallsBlockWithASound()
    {
        // Right moves to #...P.# (MOVES: 1). The first up reaches row 1 (MOVES: 2). The second up
        // meets the top wall: the bump sound plays and MOVES stays 2.
        string[] screens = Play([Field], "press Play", "right", "up", "up");
        Assert.Contains("#...P.#", screens[2]);
        Assert.Contains("MOVES: 1", screens[2]);
        Assert.Contains("MOVES: 2", screens[3]);
        Assert.Contains("sounds: bump", screens[4]);
        Assert.Contains("MOVES: 2", screens[4]);
    }

    [Fact]
    public void AMismatchBlastsThePlayerAndRestartsTheLevel()
    {
        // Pushing the S into the C is a mismatch. The text after the second scene-2 header is the
        // restarted level, back in its starting layout.
        string[] screens = Play(["#######\n#P.SC.#\n#######"], "press Play", "right", "right");
        Assert.Contains("sounds: mismatch", screens[3]);
        Assert.Contains("blast off", screens[3]);
        Assert.Contains("level failed", screens[3]);
        Assert.Contains("#P.SC.#", screens[3].Split("== scene 2")[2]);
    }

    [Fact]
    public void AConePairLeavesAWall()
    {
        // The second row holds an S pair, so the level isn't cleared. The cell marked # in the
        // first row is what the cone pair left.
        Assert.Contains("#..P#.#", Play(["#######\n#P.NN.#\n#SS...#\n#######"], "press Play", "right", "right")[3]);
    }

    [Fact]
    public void ACrossPairLetsThePlayerChooseAndPlaceAPeg()
    {
        // Items by command: 3 right (Cube preview), 4 up (Sphere), 5 scroll down (Cube again), 6
        // space (peg placed at #..PC..#), 7 right (the player pushes the placed cube).
        string[] screens = Play(["########\n#P.XX..#\n#SS....#\n########"], "press Play", "right", "right", "up", "scroll down", "space", "right");
        Assert.Contains(": Cube preview", screens[3]);
        Assert.Contains(": Sphere preview", screens[4]);
        Assert.Contains(": Cube preview", screens[5]);
        Assert.Contains("#..PC..#", screens[6]);
        Assert.Contains("#...PC.#", screens[7]);
    }

    [Fact]
    public void ACubeFillsAPitWhileOtherPegsAndThePlayerFall()
    {
        // The cube is pushed into the first pit and fills it, so the player walks over it (items 4
        // and 5). By item 7 the S has been pushed into the second pit and fallen, and that pit
        // still shows O.
        string[] screens = Play(["###########\n#P.C.O.SO.#\n###########"], "press Play", "right", "right", "right", "right", "right", "right");
        Assert.Contains("#...P..SO.#", screens[4]);
        Assert.Contains("#....P.SO.#", screens[5]);
        Assert.Contains("#......PO.#", screens[7]);
        Assert.Contains("fall", screens[7]);

        // Here the player walks into the pit: the level fails and restarts in its starting layout.
        screens = Play(["########\n#P.O.SS#\n########"], "press Play", "right", "right");
        Assert.Contains("level failed", screens[3]);
        Assert.Contains("#P.O.SS#", screens[3].Split("== scene 2")[2]);
    }

    [Fact]
    public void TheLastLevelLeadsToTheCredits()
    {
        // With one map, v ends the only level as cleared, offering Main Menu and Roll Credits. The
        // credits show Made By at x=0 y=300, and Quit prints quit as the final output.
        string[] screens = Play([Pair], "press Play", "v", "press Roll Credits", "press Main Menu", "press Quit");
        Assert.Contains("level cleared", screens[2]);
        Assert.Contains("[Main Menu]", screens[2]);
        Assert.Contains("Made By x=0 y=300", screens[3]);
        Assert.Contains("== scene 0", screens[4]);
        Assert.EndsWith("quit\n", screens[5]);
        Assert.EndsWith("quit\n", Play([Pair], "press Play", "v", "press Quit")[3]);
    }

    [Fact]
    public void TheVKeyDoesNothingOutsideALevel()
    {
        // Item 6 follows v on level select (scene 1), where no level is cleared.
        string[] screens = Play([Pair, Pair, Pair], "press Play", "right", "right", "escape", "press Level Select", "v");
        Assert.Contains("== scene 1", screens[6]);
        Assert.DoesNotContain("level cleared", screens[6]);
    }

    [Fact]
    public void EscapePausesAndResumes()
    {
        // While paused, right leaves MOVES at 0. After resuming, right counts 1. Restart reloads
        // scene 2 with MOVES at 0.
        string[] screens = Play([Field], "press Play", "escape", "right", "escape", "right", "escape", "press Restart", "escape", "press Level Select");
        Assert.Contains("[Restart]", screens[2]);
        Assert.Contains("MOVES: 0", screens[3]);
        Assert.DoesNotContain("[Restart]", screens[4]);
        Assert.Contains("MOVES: 1", screens[5]);
        Assert.Contains("MOVES: 0", screens[7].Split("== scene 2")[2]);
        Assert.Contains("== scene 1", screens[9]);
        Assert.EndsWith("quit\n", Play([Field], "press Play", "escape", "press Quit")[3]);
    }

    [Fact]
    public void MusicFadesInAtALevelAndOutAtItsEnd()
    {
        // Music set to 50% plays the level track at 0.50. Text before the scene-3 header holds the
        // fade down to 0.01, and text after it shows the level track back at 0.50.
        string[] screens = Play([Pair, Pair], "set Music 50", "press Play", "v");
        Assert.Contains("music: level track", screens[2]);
        Assert.Contains("at 0.50", screens[2]);
        Assert.Contains("at 0.01", screens[3].Split("== scene 3")[0]);
        Assert.Contains("at 0.50", screens[3].Split("== scene 3")[1]);
    }

    [Fact]
    public void TheWorldSlidesAndThePiecesDropIn()
    {
        string[] screens = Play([Pair, Pair], "press Play", "v");
        Assert.Contains("world slide", screens[1]);
        Assert.Contains("peg land", screens[1]);
        Assert.Contains("player land", screens[1]);
        // The part printed before level 2 starts holds the blast-off but no board row, since it
        // has no # at all.
        string leaving = screens[2].Split("== scene 3")[0];
        Assert.Contains("blast off", leaving);
        Assert.DoesNotContain("#", leaving);
    }

    [Fact]
    public void ClearingTheBoardScoresTheTimeBonusAndPairs()
    {
        // The 20 waited seconds count toward the time bonus in the score checked after the
        // clearing move.
        Assert.Contains("SCORE: 99250", Play([Pair, Pair], "press Play", "wait 20", "right", "right")[4]);
    }

    [Fact]
    public void AClickOrATouchBesideThePlayerMovesItOneCell()
    {
        // Click and touch coordinates go through the stub camera's straight-down ray, where screen
        // x and y are world x and z.
        Assert.Contains("#...P.#", Play([Field], "press Play", "click 3 1")[2]);
        Assert.Contains("x  4 #..P..#", Play([Field], "press Play", "touch 4 3")[2]);
    }

    [Fact]
    public void ClearingTheSecondToLastLevelUnlocksTheLast()
    {
        // Four rights clear levels 1 and 2 of three, which unlocks level 3.
        string[] screens = Play([Pair, Pair, Pair], "press Play", "right", "right", "right", "right", "escape", "press Level Select");
        Assert.Contains("[LEVEL 3]", screens[7]);
        Assert.DoesNotContain("[LEVEL 3] locked", screens[7]);
    }

    [Fact]
    public void LevelSelectSelectsTheCurrentLevel()
    {
        // After level 1 is cleared, play is on level 2, and level select marks it as selected.
        Assert.Contains("[LEVEL 2] selected", Play([Pair, Pair], "press Play", "right", "right", "escape", "press Level Select")[5]);
    }
}
