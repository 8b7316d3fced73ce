// The host's scene table: the root objects and components of each scene that the code loads, as the .unity
// files would hold them. Inspector fields left out here are filled by EngineLoop.FillInspectorFields.
// Each area of the game keeps its scenes in its own file (Scenes.<Area>.cs), in a static field of this type.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Localization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes
{
    static readonly Dictionary<string, Func<List<GameObject>>> core = new Dictionary<string, Func<List<GameObject>>>
    {
        ["LoadStart"] = () => new List<GameObject>
        {
            Root("Canvas", Child<LocalizedText>("Loading", t => t.key = "title_level", typeof(Text))),
        },
    };

    static Dictionary<string, Func<List<GameObject>>> table;

    /// Every area's scenes.
    static Dictionary<string, Func<List<GameObject>>> Table => table ??= typeof(Scenes)
        .GetFields(BindingFlags.NonPublic | BindingFlags.Static)
        .Where(f => f.FieldType == typeof(Dictionary<string, Func<List<GameObject>>>) && f.Name != nameof(table))
        .SelectMany(f => (Dictionary<string, Func<List<GameObject>>>)f.GetValue(null))
        .ToDictionary(p => p.Key, p => p.Value);

    public static void Install() => SceneManager.Table = name => Table.TryGetValue(name, out var build) ? build() : null;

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
