/*
 * Each test starts on a freshly reset engine and gets a list of scene loads, each as "name mode",
 * plus helpers that build sized RectTransforms and advance frames with a fixed step. The assembly
 * attribute runs tests one at a time, because they share the static engine and scene events.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test on an empty engine and records the scenes that load.
/// </summary>
public abstract class EngineTest
{
    protected readonly List<string> Loaded = new List<string>();

    protected EngineTest()
    {
        Engine.Reset();
        // Registered after the reset, so only loads made by the current test are recorded.
        SceneManager.sceneLoaded += (scene, mode) => Loaded.Add(scene.name + " " + mode);
    }

    protected static RectTransform Rect(string name, Transform parent, Vector2 sizeDelta)
    {
        var rect = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
        rect.SetParent(parent, false);
        rect.sizeDelta = sizeDelta;
        return rect;
    }

    protected static void RunFrames(int count, float seconds)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.RunFrame(seconds);
        }
    }
}
