// Stand-in for Firebase App and Analytics (Firebase.FirebaseApp, Firebase.Analytics, Firebase.Unity.Editor,
// Firebase.Extensions): there is no Google service here; dependencies report available, events are logged and kept
// in a list.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableOther }

    public sealed class AppOptions { public string DatabaseUrl { get; internal set; } }

    public sealed class FirebaseApp
    {
        public static FirebaseApp DefaultInstance { get; } = new FirebaseApp();
        public AppOptions Options { get; } = new AppOptions();
        // Nothing is missing on this machine: the libraries are the stand-ins themselves.
        public static DependencyStatus CheckDependencies() => DependencyStatus.Available;
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync() => Task.FromResult(CheckDependencies());
    }
}

namespace Firebase.Unity.Editor
{
    public static class FirebaseEditorExtensions
    {
        public static void SetEditorDatabaseUrl(this FirebaseApp app, string url) { app.Options.DatabaseUrl = url; }
    }
}

namespace Firebase.Extensions
{
    public static class TaskExtension
    {
        // The continuation runs on the main thread: in the first frame of the engine loop after the task is done.
        public static Task ContinueWithOnMainThread<T>(this Task<T> task, Action<Task<T>> continuation)
        {
            var done = new TaskCompletionSource<bool>();
            Action check = null;
            check = () =>
            {
                if (!task.IsCompleted) return;
                EngineLoop.BeforeUpdate -= check;
                try { continuation(task); done.SetResult(true); }
                catch (Exception e) { done.SetException(e); }
            };
            EngineLoop.BeforeUpdate += check;
            return done.Task;
        }
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        // Every event the game logged, in order (for tests); Value is null for an event without a parameter.
        public static readonly List<(string Name, string Parameter, object Value)> Events = new List<(string, string, object)>();

        static void Log(string name, string parameter, object value)
        {
            lock (Events) Events.Add((name, parameter, value));
            Debug.Log(parameter == null ? "Firebase event " + name : "Firebase event " + name + " " + parameter + "=" + value);
        }

        public static void LogEvent(string name) => Log(name, null, null);
        public static void LogEvent(string name, string parameterName, string parameterValue) => Log(name, parameterName, parameterValue);
        public static void LogEvent(string name, string parameterName, int parameterValue) => Log(name, parameterName, parameterValue);
    }
}
