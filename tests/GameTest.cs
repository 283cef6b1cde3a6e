using System;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// the stand-in and the scripts keep static state: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a fresh game, as Unity resets the scripts' static events at each start of play, and drives the
// example's scene with its own commands.
public abstract class GameTest
{
    protected GameTest()
    {
        // Clears every static event of GameCommunication, so handlers left by the previous scene
        // never receive this scene's calls.
        foreach (FieldInfo field in typeof(GameCommunication).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            if (typeof(Delegate).IsAssignableFrom(field.FieldType))
                field.SetValue(null, null);
        // The game starts paused, as at the main menu, and only Play lifts it; before that,
        // movement keys are ignored.
        GameCommunication.paused = true;
        Scene.Build();
    }

    protected static Hero hero { get { return GameController.instance.hero; } }
    protected static MenuScript menu { get { return MenuScript.instance; } }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
            Program.Run(command);
    }

    protected static void Wait(float seconds)
    {
        Run("wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    protected static void Click(string name)
    {
        // Each edge gets 0.1 s, so the press and the release land in separate frames.
        Run("point " + name, "press left", "wait 0.1", "release left", "wait 0.1");
    }

    protected static void WaitFor(Func<bool> condition, float seconds)
    {
        // Polls in 0.1 s steps and asserts once more at the end, so running out of time fails the
        // test instead of passing silently.
        for (float t = 0f; t < seconds && !condition(); t += 0.1f)
            Wait(0.1f);
        Assert.True(condition());
    }

    protected static T Spawn<T>(Component prefab, Vector3 position) where T : Component
    {
        return ((Transform)Object.Instantiate(prefab.transform, position, Quaternion.identity)).GetComponent<T>();
    }

    // a bullet at position, flying away from from, as Hero and Enemy fire them
    protected static Bullet Shoot(Vector3 position, Vector3 from, bool player)
    {
        Bullet bullet = Spawn<Bullet>(hero.bulletPrefab, position);
        bullet.Fire(from, player, 1f);
        return bullet;
    }

    protected static T[] All<T>() where T : Object
    {
        return Object.FindObjectsOfType<T>();
    }

    /// <summary>
    /// Inclusive on both ends: expected 4 with tolerance 0.2 accepts 3.8 through 4.2.
    /// </summary>
    protected static void Near(float expected, float actual, float tolerance = 0.05f)
    {
        Assert.InRange(actual, expected - tolerance, expected + tolerance);
    }
}
