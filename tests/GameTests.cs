/*
 * Drives the game through the same text commands as the console host. The tests check scores,
 * terrain speed and re-laying, jumping and steering, the finish panel, the ad-backed double score,
 * pause, restart and the ad service's pause on backgrounding. StartRun, Fly, Z, Text, Playing,
 * Bird and Run come from the Player base class. The tests also read engine and library statics
 * such as Time.timeScale, PlayerPrefs and Vungle directly, and one clears Vungle.initialized to
 * take the ad away.
 */
using System.Linq;
using Game;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameTests : Player
{
    /// <summary>
    /// This reads the live GameController, so it is only meaningful while the Game scene is loaded.
    /// </summary>
    static GameController Controller => Find("GameController").GetComponent<GameController>();

    /// <summary>How far the terrain moves in one frame.</summary>
    float Step()
    {
        // Block1's z falls while the terrain moves, so the difference is positive during play and
        // 0 while the terrain stands.
        var z = Z("Block1");
        Run("frames 1");
        return z - Z("Block1");
    }

    void FlyUntilWrapped(string block)
    {
        // A block's z only falls while the terrain moves, so a rise after one Fly marks the wrap;
        // 20 tries without one fail the test.
        for (int i = 0; i < 20; i++)
        {
            var z = Z(block);
            Fly(1);
            if (Z(block) > z) return;
        }
        Assert.Fail(block + " did not wrap");
    }

    [Fact]
    public void TheCountdownHoldsTheGameStillUntilItEnds()
    {
        StartRun(0, 0);
        // Thirty frames before the countdown call leave the bird at Players' height 7, the terrain
        // at its start and timeScale at 0.
        Run("frames 30");
        Assert.Equal(new Vector3(0, 7, 0), Bird.position);
        Assert.Equal(0, Z("Block0"));
        Assert.Equal("", Text("Score"));
        Assert.Equal(0, Time.timeScale);
        Run("countdown");
        Assert.True(Playing("BGM"));
        Assert.True(Step() > 0);
    }

    [Fact]
    public void ThePickedBirdScoresAtItsRateAndSpeedsUpTheTerrain()
    {
        StartRun(60, 3);
        Assert.Equal("Bird3(Clone)", Bird.gameObject.name);
        Assert.Equal(new Vector3(0, 7, 0), Bird.position);
        Run("countdown");
        // Step covers one frame of deltaTime 1/30 s, so 8/30 means 8 units per second for Bird3,
        // rising to 9 per second once the score reaches 5.
        Assert.Equal(8 / 30f, Step(), 4);
        Fly(12);
        Assert.Equal("5", Text("Score"));
        Assert.True(Playing("ScoreSound"));
        Assert.Equal(9 / 30f, Step(), 4);

        // CurBirdId 4 has no prefab among Bird0 to Bird3, and the reload falls back to Bird0. It
        // takes two frames: the first carries out the pending load at its end, and the second
        // starts the new scene's scripts.
        PlayerPrefs.SetInt("CurBirdId", 4);
        SceneManager.LoadScene(1);
        Run("frames 2");
        Assert.Equal("Bird0(Clone)", Bird.gameObject.name);
    }

    [Fact]
    public void AWrappedBlockIsReLaidByTheScore()
    {
        StartRun(60, 3);
        Run("frames 1");
        Assert.DoesNotContain(Find("GeometryDynamic").transform.Tree(), cell => cell.tag == "EventTree");
        Run("countdown");
        // Flies until the score reaches 40, in at most 100 Fly steps, then on until Block0 wraps.
        for (int i = 0; i < 100 && Controller.GetScore() < 40; i++) Fly(1);
        FlyUntilWrapped("Block0");
        var rows = Find("Block0").transform.Cast<Transform>().ToList();
        var eventTrees = rows.Take(2).SelectMany(row => row.Cast<Transform>().Where(cell => cell.tag == "EventTree")).ToList();
        // After the wrap, the first two rows hold six EventTree copies between them and their own
        // trees are hidden; the NoReset row keeps all three trees active and unrotated.
        Assert.Equal(6, eventTrees.Count);
        Assert.All(rows.Take(2).SelectMany(row => row.Cast<Transform>().Except(eventTrees)), tree => Assert.False(tree.gameObject.activeSelf));
        Assert.All(rows[2].Cast<Transform>(), tree => Assert.Equal((true, default(Vector3)), (tree.gameObject.activeSelf, tree.localEulerAngles)));

        // A second wrap replaces the copies: none of the first six remain, and six new ones are in
        // place.
        FlyUntilWrapped("Block0");
        var cells = rows.SelectMany(row => row.Cast<Transform>()).ToList();
        Assert.Empty(eventTrees.Intersect(cells));
        Assert.Equal(6, cells.Count(cell => cell.tag == "EventTree"));
    }

    [Fact]
    public void SpaceOrAReleasedTouchJumpsAndKeysOrADragSteer()
    {
        StartRun(0, 0);
        Run("countdown", "frames 5", "key Space");
        var body = Bird.GetComponent<Rigidbody>();
        // A jump leaves the y velocity at 4.6 minus one frame of gravity, 9.81 × 1/30 ≈ 0.327,
        // whatever the fall speed was before, because Engine adds gravity after Update.
        Assert.Equal(4.6 - 9.81 / 30, body.velocity.y, 3);
        Assert.True(Playing("FlySound"));
        Assert.Equal(3, Bird.GetComponent<Animator>().speed);
        Run("hold D 15");
        // Fifteen frames of D move the bird 1 unit, which is 1/15 per frame or 2 per second; A for
        // fifteen frames brings it back to 0.
        Assert.Equal(1, Bird.position.x, 3);
        Run("hold A 15");
        Assert.Equal(0, Bird.position.x, 3);
        Assert.True(body.velocity.y < 0);
        Run("touch began 100", "touch moved 50");
        // Moving the touch from 100 to 50 steers left for one frame: 2 per second × 1/30 s = 2/30.
        // Moving back and releasing returns the bird to 0 and jumps again.
        Assert.Equal(-2 / 30f, Bird.position.x, 3);
        Run("touch moved 150", "touch ended 150");
        Assert.Equal(0, Bird.position.x, 3);
        Assert.Equal(4.6 - 9.81 / 30, body.velocity.y, 3);
    }

    [Fact]
    public void LeavingThePlayAreaOpensTheFinishPanelOnce()
    {
        StartRun(5, 0);
        Run("countdown");
        Fly(6);
        // Leaving the area ends the run with result 1 and total 6, stops BGM and freezes time.
        // Thirty more frames leave the saved TotalScore at 6, so the finish is counted once.
        Run("frames 60");
        Assert.Equal(("1", "6"), (Text("ResultScore"), Text("TotalScore")));
        Assert.True(Playing("GameOverSound"));
        Assert.False(Playing("BGM"));
        Assert.Equal(0, Time.timeScale);
        Run("frames 30");
        Assert.Equal(6, PlayerPrefs.GetInt("TotalScore"));

        StartRun(0, 0);
        Run("countdown");
        // Steering right for 26 frames leaves the area sideways, and the finish panel opens while
        // the bird is still between heights 1 and 13.
        Fly(4, "hold D 26");
        Assert.NotNull(Find("UIFinished"));
        Assert.InRange(Bird.position.y, 1, 13);
    }

    [Fact]
    public void AHitStopsTheTerrainTheScoreAndTheInput()
    {
        StartRun(60, 3);
        Run("countdown");
        Fly(6);
        Run("key Space", "hit");
        Assert.Equal("hit", Bird.GetComponent<Animator>().state);
        Assert.True(Playing("HitSound") && Playing("DeadSound"));
        var velocity = Bird.GetComponent<Rigidbody>().velocity.y;
        // After the hit the terrain stands still, and Space no longer lifts the bird: its y
        // velocity keeps falling.
        Assert.Equal(0, Step());
        Run("key Space");
        Assert.True(Bird.GetComponent<Rigidbody>().velocity.y < velocity);
        Run("frames 60");
        Assert.Equal("2", Text("ResultScore"));
    }

    [Fact]
    public void DoubleScoreDoublesTheResultOnceWhileAnAdIsThere()
    {
        StartRun(60, 3);
        Run("countdown");
        Fly(4);
        // After the click the result reads 4 and the total 64, and the button is disabled, so a
        // second click is refused with a note.
        Run("frames 60", "click DoubleScore");
        Assert.Equal(("4", "64"), (Text("ResultScore"), Text("TotalScore")));
        Assert.Equal(UIButtonColor.State.Disabled, Find("DoubleScore").GetComponent<UIButton>().state);
        Assert.StartsWith("DoubleScore is disabled", Run("click DoubleScore"));

        StartRun(0, 0);
        // With the ad service not initialised, the button is disabled from the start.
        Vungle.initialized = false;
        Run("countdown", "frames 60");
        Assert.StartsWith("DoubleScore is disabled", Run("click DoubleScore"));
    }

    [Fact]
    public void PauseFreezesTheGameAndContinueResumesIt()
    {
        StartRun(0, 0);
        Run("countdown", "frames 5", "click PauseBtn");
        Assert.NotNull(Find("PausePanel"));
        Assert.False(Playing("BGM"));
        var y = Bird.position.y;
        // While paused the bird keeps its height for ten frames; Continue plus one frame brings
        // back BGM and the fall.
        Run("frames 10");
        Assert.Equal(y, Bird.position.y);
        Run("click Continue", "frames 1");
        Assert.Null(Find("PausePanel"));
        Assert.True(Playing("BGM"));
        Assert.True(Bird.position.y < y);
    }

    [Fact]
    public void RestartReplaysBehindTheCountdownAndMenuShowsTheNewTotal()
    {
        StartRun(60, 3);
        Run("countdown");
        Fly(3);
        Run("frames 60", "click Restart", "frames 2");
        // Restart puts the score back to 0 and stops time again behind a new countdown.
        Assert.Equal((0, 0f), (Controller.GetScore(), Time.timeScale));
        Assert.Null(Find("UIFinished"));
        Run("countdown", "frames 60");
        // The menu loads at the end of the next frame, so two frames later the header names Menu
        // at timeScale 1.
        Assert.StartsWith("== Menu, timeScale 1", Run("click Menu", "frames 2"));
        Assert.Equal("Your score 61", Text("TotalScore"));
    }

    [Fact]
    public void GoingToTheBackgroundPausesTheAdService()
    {
        OpenMenu(0);
        // The same background and foreground check runs in the menu, then in the game after
        // StartBtn and two frames.
        foreach (var scene in new[] { "Menu", "Game" })
        {
            Assert.Contains("ads: paused", Run("background"));
            Assert.StartsWith("== " + scene, Run("foreground"));
            Assert.False(Vungle.paused);
            Run("click StartBtn", "frames 2");
        }
    }
}
