using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on a fresh engine (new persistentDataPath, empty prefs, simulated clock at 0)
/// and builds its scene in code with the inspector values that its job reads.</summary>
public abstract class EngineTest
{
    protected EngineTest()
    {
        Engine.Reset();
        UnityEngine.Random.InitState(7);
        GameAnalyticsSDK.GameAnalytics.Events.Clear();
        TapsellPlusSDK.TapsellPlus.Calls.Clear();
        TapsellPlusSDK.TapsellPlus.NextAnswerError = false;
    }

    /// <summary>A scene object with the given components, made inactive when active is false.</summary>
    protected static GameObject Obj(string name, bool active = true, params Type[] components)
    {
        var go = new GameObject(name);
        foreach (var t in components) go.AddComponent(t);
        go.SetActive(active);
        return go;
    }

    protected static GameObject Label(string name = "label") => Obj(name, true, typeof(Text), typeof(Image), typeof(Button));

    protected static T Add<T>(string name = null) where T : Component => new GameObject(name ?? typeof(T).Name).AddComponent<T>();

    protected static string TextOf(GameObject go) => go.GetComponent<Text>().text;

    /// <summary>Builds the level scene that the game loads next, wins it as the player would and
    /// waits for the next scene; returns the level's manager.</summary>
    protected static gameManager WinNextLevel()
    {
        Scenes level = null;
        Engine.SceneBuilder = n => level = Scenes.Level();
        Engine.Step(2);
        Engine.SceneBuilder = null;
        WinAll(level);
        Engine.Run(4.1f);
        return level.manager;
    }

    protected static void WinAll(Scenes s)
    {
        foreach (var w in s.manager.javabha.ToArray()) s.Play(w);
    }

    protected static List<T> ListOf<T>(int count, Func<int, T> make)
    {
        var list = new List<T>();
        for (int i = 0; i < count; i++) list.Add(make(i));
        return list;
    }
}
