/*
 * Checks the example level by driving Program.Load and Program.Do and reading back door states,
 * materials, component fields and the lines printed while playing. The constructor points the
 * console at a new StringWriter before loading, so Count sees only the output of one test. Puzzle
 * answers are looked up from what Load reports through the handlers' combination lists, and the
 * totem turns come from the quarterTurns table.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Each test loads the example's level and plays it through its commands; the scene is shared, so they run one at a time.
public class JobTests
{
    readonly StringWriter output = new StringWriter();
    readonly string[] shown;

    public JobTests()
    {
        Console.SetOut(output);
        // Load's report, one entry per line: 0 the shrine, 1 the tiles, 2 the totems, 3 the
        // scenery.
        shown = Program.Load().Split('\n');
    }

    static GameObject Find(string name) => Engine.scene.First(g => g.name == name);

    string[] Shown(int line) => shown[line].Split(": ")[1].Split(", ");

    /// <summary>
    /// The last character of the shrine line picks the tune: a line ending in 7 reads
    /// combinations[7], and int.Parse throws if it is not a digit.
    /// </summary>
    string Tune() => ShrineHandler.combinations[int.Parse(shown[0][^1..])];

    int Count(string text) => output.ToString().Split(text).Length - 1;

    [Fact]
    public void SceneryHidesOneTimeInThree()
    {
        int hidden = 0;
        for (int i = 0; i < 100; i++)
        {
            Program.Load();
            hidden += Engine.scene.Count(g => g.GetComponent<Scenery>() != null && !g.activeSelf);
        }
        // 100 loads of six trees make 600, so one in three is 200; the range leaves room for
        // chance.
        Assert.InRange(hidden, 150, 250);
    }

    [Fact]
    public void CursorIsHiddenAndLockedUnlessEscapeIsHeld()
    {
        Cursor.visible = true;
        Program.Load();
        Assert.StartsWith("cursor hidden and free", Program.Do("esc"));
        Assert.StartsWith("cursor hidden and locked", Program.Do("wait 1"));
    }

    [Fact]
    public void ClickReachesWhatIsAimedAtWithinRangeOncePerCooldown()
    {
        Program.Do("click Note L");
        Input.mouseButtonsDown.Add(0);
        Engine.Frame(0.05f);
        Engine.Frame(0.05f);
        // Camera.main is the player's camera, so this puts the player 5 units from Note L, 4.5
        // from its collider's surface and out of the range of 3.
        Camera.main.transform.position = new Vector3(0, 0, -5);
        Engine.Frame(0.06f);
        Input.mouseButtonsDown.Clear();
        Assert.Equal(2, Count("Clicked Note L"));
        Assert.Equal(2, Count("Note L plays note L"));
    }

    [Fact]
    public void ShrineOpensForTheShownTune()
    {
        var tune = Tune();
        foreach (char note in tune) Program.Do("click Note " + note);
        // The fourth note still glows when its click command ends a second later, and is stone
        // after one more second.
        Assert.Equal("glow", Find("Note " + tune[3]).GetComponent<Renderer>().material.name);
        Assert.Contains("Shrine Door open", Program.Do("wait 1"));
        Assert.Equal("stone", Find("Note " + tune[3]).GetComponent<Renderer>().material.name);
        Assert.Equal(1, Count("Shrine plays shrine tune"));
        Assert.Contains($"Note {tune[0]} plays note {tune[0]}", output.ToString());
    }

    [Fact]
    public void OnlyTheLastFourNotesCount()
    {
        var tune = Tune();
        foreach (char note in "MMMM" + tune.Substring(0, 3)) Assert.Contains("Shrine Door shut", Program.Do("click Note " + note));
        Assert.Contains("Shrine Door open", Program.Do("click Note " + tune[3]));
    }

    string[] TileSolution(out string[] tiles)
    {
        tiles = Shown(1);
        // The last character of each shown tile, comma-joined, is found in combinations; the entry
        // at that index in combinationSolutions marks each tile Y or not, in shown order.
        var solution = TileHandler.combinationSolutions[TileHandler.combinations.IndexOf(string.Join(",", tiles.Select(t => t[^1])))].Split(',');
        return tiles.Where((t, i) => solution[i] == "Y").ToArray();
    }

    [Fact]
    public void TilesOpenForJustTheSolution()
    {
        foreach (var tile in TileSolution(out _)) Program.Do("click " + tile);
        Assert.Contains("Tile Door open", Program.Do("wait 1"));
        Assert.Equal(1, Count("Tile Floor plays tile chime"));
    }

    [Fact]
    public void OneTileMoreOrLessLeavesTheTileDoorShut()
    {
        var solution = TileSolution(out var tiles);
        var other = tiles.Except(solution).First();
        foreach (var tile in solution.Skip(1).Append(other)) Assert.Contains("Tile Door shut", Program.Do("click " + tile));
        Assert.Contains("Tile Door shut", Program.Do("click " + solution[0]));
        // Clicking the extra tile a second time leaves just the solution lit and puts the extra
        // back to its off material.
        Assert.Contains("Tile Door open", Program.Do("click " + other));
        Assert.Equal("off", Find(other).GetComponent<Renderer>().material.name);
    }

    // The turns that TotemHandler.Check asks of each combination, bottom to top, in quarter turns.
    static readonly int[,] quarterTurns = { { 0, 1, 1 }, { 3, 2, 1 }, { 2, 3, 1 }, { 1, 2, 2 }, { 3, 1, 1 }, { 1, 3, 3 }, { 1, 2, 3 }, { 2, 0, 1 }, { 0, 1, 2 }, { 0, 2, 2 } };

    [Fact]
    public void TotemsTurnedRightOpenTheDoorWhenTheTileIsWalkedOnto()
    {
        var totems = Shown(2);
        int combination = TotemHandler.combinations.IndexOf(string.Join(",", totems.Select(t => t[^1])));
        for (int i = 0; i < 3; i++)
            for (int turn = 0; turn < quarterTurns[combination, i]; turn++) Program.Do("click " + totems[i]);
        Assert.Contains("Totem Door open", Program.Do("walk Totem Tile"));
        Assert.Equal("glow", Find("Totem Tile").GetComponent<Renderer>().material.name);
        Program.Do("wait 2");
        Assert.Equal("stone", Find("Totem Tile").GetComponent<Renderer>().material.name);
        Program.Do("walk Totem Tile");
        Assert.Equal(2, Count("Totem Stack plays totem chime"));
    }

    [Fact]
    public void TotemTurnsAQuarterAtATimeAndTheTileChecksOncePerCooldown()
    {
        var bottom = Shown(2)[0];
        var totem = Find(bottom).GetComponent<Totem>();
        Program.Do("wait 0");
        // Two turns called at once: one is refused, and a second later the totem stands at 90.
        totem.Turn();
        totem.Turn();
        Program.Do("wait 1");
        Assert.Equal(1, Count("TURN DENIED."));
        Assert.Equal(90, totem.rotate);
        for (int turn = 0; turn < 3; turn++) Program.Do("click " + bottom);
        // Three more clicks, one second apart, take it from 90 through 360, which reads 0.
        Assert.Equal(0, totem.rotate);

        Program.Do("walk Totem Tile");
        // The second walk, a second after the first, is inside the tile's cooldown and logs no
        // entry; after two seconds more a walk logs again.
        Program.Do("walk Totem Tile");
        Assert.Equal(1, Count("Entering:"));
        Program.Do("wait 2");
        Program.Do("walk Totem Tile");
        Assert.Equal(2, Count("Entering:"));
    }
}
