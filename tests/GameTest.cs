using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh through the example's start, in a working folder of its own,
/// and plays it with the example's commands.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        string folder = Path.Combine(Path.GetTempPath(), "hospital-test-" + Guid.NewGuid());
        Directory.CreateDirectory(folder);
        Directory.SetCurrentDirectory(folder);
        Game.Launch();
        UnityEngine.Random.seed = 1;
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands) Game.Run(command);
    }

    protected static T Find<T>(string name) where T : class => GameObject.Find(name).GetComponent<T>();

    protected static T[] All<T>() where T : class => Engine.Objects.Select(o => o.GetComponent<T>()).Where(c => c != null).ToArray();

    protected static Character Player => Find<Character>("Character");

    /// <summary>Runs frames until the condition holds, for at most the given seconds.</summary>
    protected static void Until(Func<bool> done, float seconds = 30)
    {
        for (int i = 0; i < seconds * 60 && !done(); i++) Run("wait 0.0167");
        Assert.True(done());
    }

    /// <summary>Clicks Play and waits for Hospital.</summary>
    protected static void ToHospital()
    {
        Run("click Play", "wait 1.1");
        Assert.Equal("Hospital", Application.loadedLevelName);
    }

    /// <summary>Steers with W, A, S and D toward the target until done.</summary>
    protected static void WalkTo(Func<Vector3> target, Func<bool> done)
    {
        Until(() =>
        {
            Vector3 d = target() - Player.transform.position;
            Run(d.z > 0.2f ? "hold W" : "release W", d.z < -0.2f ? "hold S" : "release S",
                d.x > 0.2f ? "hold D" : "release D", d.x < -0.2f ? "hold A" : "release A");
            return done();
        });
        Run("release W", "release S", "release D", "release A");
    }

    /// <summary>Walks to the nearest such person until its prompt icon shows, and returns it.</summary>
    protected static T WalkIntoReach<T>(Func<T, bool> which) where T : Component
    {
        T Nearest() => All<T>().Where(which).OrderBy(p => Vector3.Distance(p.transform.position, Player.transform.position)).First();
        WalkTo(() => Nearest().transform.position, () => Nearest().transform.Find("Icon(Clone)"));
        return Nearest();
    }

    protected static void WalkTo(Vector3 point) => WalkTo(() => point, () => Vector3.Distance(Player.transform.position, point) < 0.3f);

    protected static string[] ScoreFile() => File.ReadAllLines("scores/scores.txt");
}
