/*
 * Gives each test its own engine state. The constructor points PlayerPrefs at a fresh temporary
 * path and resets time and network reachability. The helpers make tracked GameObjects, step
 * frames, change the culture and capture console output. Dispose destroys the tracked objects,
 * runs one frame so the destruction takes effect, deletes the prefs file and restores the culture.
 * Parallel test runs are disabled because this state is static.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: a fresh PlayerPrefs file and culture, and the scene objects a test made
/// destroyed after it.
/// </summary>
public abstract class EngineTest : IDisposable
{
    /// <summary>
    /// Every object made with New is tracked here and destroyed in Dispose.
    /// </summary>
    readonly List<GameObject> made = new List<GameObject>();
    /// <summary>
    /// The culture is captured when the test is constructed and restored in Dispose, after
    /// SetCulture has changed it.
    /// </summary>
    readonly CultureInfo culture = CultureInfo.CurrentCulture, uiCulture = CultureInfo.CurrentUICulture;

    protected EngineTest()
    {
        // GetTempFileName creates the file. Deleting it leaves a unique path with no file, so the
        // prefs start empty.
        PlayerPrefs.path = Path.GetTempFileName();
        File.Delete(PlayerPrefs.path);
        Time.deltaTime = 1f / 60f;
        Time.timeScale = 1f;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    protected GameObject New(string name = "go")
    {
        GameObject go = new GameObject(name);
        made.Add(go);
        return go;
    }

    protected static void Frames(int n = 1)
    {
        for (int i = 0; i < n; i++)
        {
            Host.Frame();
        }
    }

    /// <summary>Runs frames until done holds, for five seconds at most.</summary>
    protected static void RunUntil(Func<bool> done)
    {
        // At most 1000 rounds with a 5 ms sleep each, which is about five seconds plus frame time.
        for (int i = 0; i < 1000 && !done(); i++)
        {
            Host.Frame();
            System.Threading.Thread.Sleep(5);
        }
        Xunit.Assert.True(done(), "timed out");
    }

    protected static void SetCulture(string name)
    {
        CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo(name);
    }

    protected static string Capture(Action action)
    {
        TextWriter old = Console.Out;
        StringWriter writer = new StringWriter();
        Console.SetOut(writer);
        try
        {
            action();
        }
        finally
        {
            // Restoring in finally keeps the console from staying redirected if the action throws.
            Console.SetOut(old);
        }
        return writer.ToString();
    }

    public virtual void Dispose()
    {
        foreach (GameObject go in made)
        {
            UnityEngine.Object.Destroy(go);
        }
        Host.Frame();
        File.Delete(PlayerPrefs.path);
        CultureInfo.CurrentCulture = culture;
        CultureInfo.CurrentUICulture = uiCulture;
    }
}
