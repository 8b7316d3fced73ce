// The start: loads the first scene, "LoadStart" (or the scene named on the command line), and runs frames,
// printing the log and each scene it loads. Unless GAME_SERVER names a server, it starts the game server's
// stand-in on a free loopback port and points the game at it.
//   dotnet run --project host [-- SceneName] [--seconds N] [--pref Key=Value ...]
// --pref sets a saved value of the player's before the start (a number, else text), e.g. Level=5.
using System;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        string scene = "LoadStart";
        float seconds = 10f;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--seconds" && i + 1 < args.Length) seconds = float.Parse(args[++i]);
            else if (args[i] == "--pref" && i + 1 < args.Length) SetPref(args[++i]);
            else scene = args[i];
        }
        Scenes.Install();
        GameServer server = null;
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER")))
        {
            server = GameServer.Start();
            Environment.SetEnvironmentVariable("GAME_SERVER", server.Url);
            Console.WriteLine("[host] game server stand-in on " + server.Url);
        }
        // Another scene than the first one starts where the first one leaves the game: the language table read.
        if (scene != "LoadStart") EngineLoop.RunUntil(() => TSingleton<Localization.LocalizationManager>.Instance.GetIsReady());
        SceneManager.LoadScene(scene);
        float end = Time.time + seconds;
        while (Time.time < end && !Application.QuitRequested) EngineLoop.Step();
        Console.WriteLine("[host] ran " + Time.frameCount + " frames; scenes: " + string.Join(" -> ", SceneManager.History));
        server?.Dispose();
        return 0;
    }

    static void SetPref(string pair)
    {
        string[] kv = pair.Split('=', 2);
        if (int.TryParse(kv[1], out int number)) PlayerPrefs.SetInt(kv[0], number);
        else PlayerPrefs.SetString(kv[0], kv[1]);
    }
}
