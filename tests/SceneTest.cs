using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on an empty scene; the engine's and the kits' state is shared.
public abstract class SceneTest
{
    protected SceneTest()
    {
        Engine.Reset();
        com.eldario.infa.u2jgame.loaded.Clear();
    }

    protected static void Run(float seconds)
    {
        for (int i = 0; i < (int)Math.Round(seconds * 10); i++)
            Engine.Frame(0.1f);
    }

    protected static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True((expected - actual).magnitude < 1e-3f, expected + " != " + actual);
    }

    protected static void Click(GameObject root, string button)
    {
        GameUtility.FindDeepChild<UnityEngine.UI.Button>(root, button).onClick.Invoke();
    }
}
