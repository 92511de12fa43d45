// Drives the game the way the player program does: scenes by name from its scene list, typed commands, frames of the stand-in's loop.
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
    public static void Start(string scene) { Program.Start(scene); }
    public static string Do(string command) { return Program.Execute(command); }
    public static void Wait(float seconds) { Engine.Run(seconds); }
    public static GameObject Obj(string name) { return Program.Named(name); }
    public static T Get<T>(string name) where T : Component { return Program.Named(name).GetComponent<T>(); }
    public static string Screen() { return Program.Screen(); }
    public static string Log() { return string.Join("\n", Engine.LogLines); }
    // Runs frames until the condition holds; false if it never did within the time.
    public static bool Until(System.Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds && !done(); t += 0.02f) Wait(0.02f);
        return done();
    }
    public static void NoExceptions() { Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions.Select(e => e.ToString()))); }
}
