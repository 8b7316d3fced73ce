// The host's scene table: the root objects and components of each scene that the code loads, as the .unity
// files would hold them. Inspector fields left out here are filled by EngineLoop.FillInspectorFields.
using System;
using System.Collections.Generic;
using Localization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    static readonly Dictionary<string, Func<List<GameObject>>> table = new Dictionary<string, Func<List<GameObject>>>
    {
        ["LoadStart"] = () => new List<GameObject>
        {
            Root("Canvas", Child<LocalizedText>("Loading", t => t.key = "title_level", typeof(Text))),
        },
    };

    public static IEnumerable<string> Names => table.Keys;

    public static void Install() => SceneManager.Table = name => table.TryGetValue(name, out var build) ? build() : null;

    static GameObject Root(string name, params GameObject[] children)
    {
        var go = new GameObject(name);
        foreach (GameObject c in children) c.transform.SetParent(go.transform, false);
        return go;
    }

    static GameObject Child<T>(string name, Action<T> set, params Type[] more) where T : Component
    {
        var go = new GameObject(name, more);
        T c = go.AddComponent<T>();
        set?.Invoke(c);
        return go;
    }
}
