using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the example as a player would, from a fresh install: no stored scores, no ad yet.</summary>
public abstract class Player
{
    protected Host host;

    protected Player()
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        Vungle.initialized = Vungle.paused = Vungle.skipViews = false;
    }

    /// <summary>Opens the menu with this total stored and runs its first frame.</summary>
    protected void OpenMenu(int total)
    {
        PlayerPrefs.SetInt("TotalScore", total);
        host = new Host();
        Run("frames 1");
    }

    /// <summary>Picks the bird from the menu and starts its run, behind the countdown.</summary>
    protected void StartRun(int total, int bird)
    {
        OpenMenu(total);
        for (int i = 0; i < bird; i++) Run("drag -0.5", "frames 10");
        Run("click StartBtn", "frames 2");
    }

    protected string Run(params string[] commands) => commands.Select(host.Run).ToList().Last();

    /// <summary>Jumps once every 27 frames, which keeps the bird near its height.</summary>
    protected void Fly(int jumps, string between = "frames 26")
    {
        for (int i = 0; i < jumps; i++) Run("key Space", between);
    }

    protected static GameObject Find(string name) => GameObject.Find(name);

    protected static string Text(string name) => Find(name).GetComponent<UILabel>().text;

    protected static bool Playing(string sound) => Find(sound).GetComponent<AudioSource>().isPlaying;

    protected static Transform Bird => Find("Players").transform.Cast<Transform>().Single();

    protected static float Z(string block) => Find(block).transform.position.z;
}
