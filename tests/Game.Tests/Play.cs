// Test helpers: a new start of the player with the host's scene table, then scenes and frames as the player runs them.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every helper here changes process-wide state: statics, PlayerPrefs, the active scene and the
/// server. This is why test parallelization is turned off for the whole assembly.
/// </summary>
public static class Play
{
    static GameServer server;

    /// The game's server stand-in, started once for the test run; GAME_SERVER points the game at it.
    public static GameServer Server
    {
        get
        {
            // The server starts only on first use, and GAME_SERVER is set at that moment. The game
            // must therefore read it after this getter has run, as Home makes sure before the
            // first scene loads.
            if (server == null)
            {
                server = GameServer.Start();
                System.Environment.SetEnvironmentVariable("GAME_SERVER", server.Url);
            }
            return server;
        }
    }

    // The game's static state as a new process starts it: taken once, given back at each new start.
    static List<(FieldInfo field, object value)> statics;

    /// <summary>
    /// This is a shallow copy. Arrays are cloned and generic lists and dictionaries are rebuilt
    /// through their copying constructor, so later changes to the container never reach the
    /// snapshot, but the elements inside are shared. Arrays are matched first because they also
    /// match IList but are not generic types.
    /// </summary>
    static object Copy(object value) => value switch
    {
        System.Array a => a.Clone(),
        System.Collections.IList l when value.GetType().IsGenericType => System.Activator.CreateInstance(value.GetType(), l),
        System.Collections.IDictionary d when value.GetType().IsGenericType => System.Activator.CreateInstance(value.GetType(), d),
        _ => value,
    };

    static void RestoreStatics()
    {
        if (statics == null)
        {
            // The first call only takes the snapshot and restores nothing, so it must run before
            // any game code has changed a static. Const and readonly fields and names holding '<'
            // are left out. DeclaredOnly reads each field once, from the type that declares it.
            statics = typeof(GAMESTATE).Assembly.GetTypes()
                .Where(t => !t.IsGenericTypeDefinition && !t.Name.Contains("<"))
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsLiteral && !f.IsInitOnly && !f.Name.Contains("<"))
                .Select(f => (f, Copy(f.GetValue(null)))).ToList();
            return;
        }
        // The value is copied again on the way back, so the snapshot stays as taken for every
        // later start.
        foreach (var (field, value) in statics) field.SetValue(null, Copy(value));
    }

    public static void Fresh()
    {
        RestoreStatics();
        EngineLoop.Reset();
        // The server may not have started yet, and Fresh never starts it.
        server?.Reset();
        TimeFromToGoogle.offset = System.TimeSpan.Zero;
        Debug.Quiet = true;
        Scenes.Install();
    }

    /// Loads the scene as the game would and runs frames until it stands.
    public static void Scene(string name)
    {
        SceneManager.LoadScene(name);
        EngineLoop.Run(2);
        // This fails when the scene is not active after the two frames, including when it has
        // already moved on to another one.
        Assert.Equal(name, SceneManager.GetActiveScene().name);
    }

    /// A returning player (past the tutorial) started as the game starts: LoadStart, then Home. The prefs of the
    /// player are given before the start; the server stand-in answers.
    public static HomeController Home(int level = 5, System.Action prefs = null)
    {
        Fresh();
        _ = Server;
        PlayerPrefs.SetInt("Level", level);
        PlayerPrefs.SetString("NameUser", "Ace");
        // This runs after the defaults above, so it can override Level and NameUser.
        prefs?.Invoke();
        return ToHome();
    }

    /// On to Home: through the first scene when the game has not started yet, else back to Home.
    public static HomeController ToHome()
    {
        // An ItemManager in the scene marks a game that has already gone through LoadStart.
        SceneManager.LoadScene(Find<ItemManager>() == null ? "LoadStart" : "Home");
        Until(() => SceneManager.GetActiveScene().name == "Home");
        EngineLoop.Run(3);
        return Find<HomeController>();
    }

    /// Runs frames until the condition holds; what a message or a coroutine threw on the way tells why not.
    public static void Until(System.Func<bool> condition, float seconds = 20f) =>
        Assert.True(EngineLoop.RunUntil(condition, seconds), string.Join("\n", EngineLoop.Exceptions));

    public static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    /// A click as the player makes it: a button that is hidden or not interactable does nothing.
    public static void Click(UnityEngine.UI.Button button)
    {
        // onClick.Invoke on its own would fire the listeners whether or not the button is
        // interactable or shown.
        if (button.interactable && button.gameObject.activeInHierarchy) button.onClick.Invoke();
    }

    /// <summary>
    /// Returns null when no component has that name. When several share it, which one is returned
    /// is not fixed.
    /// </summary>
    public static T Find<T>(string name) where T : Component =>
        Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name);

    /// A Facebook player before the start: the SDK kept the sign-in of this Facebook user.
    public static void Facebook(string id, string name)
    {
        System.Environment.SetEnvironmentVariable("FB_USER_ID", id);
        System.Environment.SetEnvironmentVariable("FB_USER_NAME", name);
        global::Facebook.Unity.FB.LogInWithReadPermissions();
    }
}
