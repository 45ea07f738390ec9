/*
 * Drives the menu scene through Player's command runner and checks what it shows: the score text
 * and crowns, the unlock labels, the snapping bird strip, the start and can't-start buttons, ad
 * rewards and the bird preview camera. Each test calls OpenMenu first, which stores the total and
 * builds a fresh host, so commands and Find only see that menu.
 */
using UnityEngine;
using Xunit;

public class MenuTests : Player
{
    [Fact]
    public void ShowsTheStoredTotalAndOnlyTheCrownItReaches()
    {
        // A total of 9 is paired with no crown name, so all three crowns must be absent; 10, 30
        // and 75 each show only their own crown.
        foreach (var (total, crown) in new[] { (9, ""), (10, "Crown1"), (30, "Crown2"), (75, "Crown3") })
        {
            OpenMenu(total);
            Assert.Equal("Your score " + total, Text("TotalScore"));
            foreach (var name in new[] { "Crown1", "Crown2", "Crown3" })
                Assert.Equal(name == crown, Find(name) != null);
        }
    }

    [Fact]
    public void LabelsEachBirdAndOffersStartOnlyForAnUnlockedOne()
    {
        OpenMenu(0);
        Assert.Equal("Score 0 Unlock", Text("UnlockLabel0"));
        Assert.Equal("Score 60 Unlock", Text("UnlockLabel3"));
        Assert.NotNull(Find("StartBtn"));
        Assert.Null(Find("CantStartBtn"));
        // A leftward drag of half a unit moves to the second bird, which a total of 0 has not
        // unlocked.
        Run("drag -0.5", "frames 10");
        Assert.Null(Find("StartBtn"));
        Assert.NotNull(Find("CantStartBtn"));
    }

    [Fact]
    public void DraggingSnapsToTheNextBirdAndHoldsAtTheEnds()
    {
        OpenMenu(0);
        var strip = Find("ScrollView");
        Run("drag 0.5", "frames 10");
        Assert.Equal(0, strip.transform.localPosition.x, 2);
        Run("drag -0.5", "frames 10");
        // Birds sit 0.9 units apart, and the panel's clip offset moves opposite to the strip so
        // the visible window follows it.
        Assert.Equal(-0.9, strip.transform.localPosition.x, 2);
        Assert.Equal(0.9, strip.GetComponent<UIPanel>().clipOffset.x, 2);
        // Four more drags would pass the fourth bird, yet the strip stops at -2.7, three steps in.
        for (int i = 0; i < 4; i++) Run("drag -0.5", "frames 10");
        Assert.Equal(-2.7, strip.transform.localPosition.x, 2);
        Run("drag 0.5", "frames 10");
        Assert.Equal(-1.8, strip.transform.localPosition.x, 2);
    }

    [Fact]
    public void StartStoresThePickedBirdAndLoadsTheGame()
    {
        OpenMenu(30);
        Run("drag -0.5", "frames 10", "drag -0.5", "frames 10", "click StartBtn", "frames 1");
        // Two drags from bird 0 select bird 2, which a total of 30 is able to start.
        Assert.Equal(2, PlayerPrefs.GetInt("CurBirdId"));
        Assert.StartsWith("== Game", Run("frames 1"));

        OpenMenu(0);
        Run("drag -0.5", "frames 10");
        // On a locked bird the start button is inactive, and clicking the fallback button leaves
        // the menu open.
        Assert.StartsWith("no active button StartBtn", Run("click StartBtn"));
        Assert.StartsWith("== Menu", Run("click CantStartBtn", "frames 2"));
    }

    [Fact]
    public void AWatchedAdAddsTenOnceAndASkippedOneNothing()
    {
        OpenMenu(5);
        Assert.NotNull(Find("AdsBtn"));
        Assert.Equal(new Color(0, 255, 0, 255), Find("AdsLabel").GetComponent<UILabel>().color);
        // Each of the two clicks counts as one watched ad, taking the total from 5 to 25.
        Run("click AdsBtn", "click AdsBtn");
        Assert.Equal(25, PlayerPrefs.GetInt("TotalScore"));
        Assert.Equal("Your score 25", Text("TotalScore"));
        Vungle.skipViews = true;
        Run("click AdsBtn");
        Assert.Equal(25, PlayerPrefs.GetInt("TotalScore"));

        // Once the ad service reports it is not initialized, the next frame hides the button and
        // greys the label.
        Vungle.initialized = false;
        Run("frames 1");
        Assert.Null(Find("AdsBtn"));
        Assert.Equal(Color.gray, Find("AdsLabel").GetComponent<UILabel>().color);
    }

    [Fact]
    public void TheBirdCameraTakesTheRectOfItsFrameAndIsOffWithoutIt()
    {
        OpenMenu(0);
        var camera = Find("BirdCamera").GetComponent<Camera>();
        // The main camera sees 2 × 3.556 units on 960 × 540: FrameTL (-0.6, 0.5) is at pixel
        // (318, 405), FrameBR (0.6, -0.4) at (642, 162).
        Assert.Equal("(0.331, 0.3, 0.338, 0.45)", camera.rect.ToString());
        // The rect comes from those pixels: x = 318/960 ≈ 0.331, y = 162/540 = 0.3, width 324/960
        // ≈ 0.338 and height 243/540 = 0.45. The orthographic size is half of the frame's 0.9-unit
        // height.
        Assert.Equal(0.45f, camera.orthographicSize, 4);
        Assert.True(camera.enabled);
        // Without its top-left marker the camera turns off, so the frame output no longer lists
        // it.
        Find("FrameTL").SetActive(false);
        Assert.DoesNotContain("camera BirdCamera", Run("frames 1"));
    }
}
