// A plain stand-in for the Unity engine: scenes, which the host registers by name and builds in code.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement;

/// <summary>
/// Holds only a name, unlike Unity's Scene.
/// </summary>
public struct Scene { public string name; }

public static class SceneManager
{
    internal static readonly Dictionary<string, Action> scenes = new();
    internal static string loading, active;

    // for the host: how to build the scene of that name
    public static void AddScene(string name, Action build) => scenes[name] = build;
    public static Scene GetActiveScene() => new Scene { name = active };
    public static void LoadScene(string sceneName) => loading = sceneName;
}
