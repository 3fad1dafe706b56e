using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.Json;
using Xunit;

namespace Game.Tests
{
    // Runs the start (Program.Run) on typed commands, in a load context of its own so every run begins
    // with fresh statics, and returns what it printed. Saves go to a fresh folder unless one is given.
    public static class GameRun
    {
        sealed class Fresh : AssemblyLoadContext
        {
            public Fresh() : base(true) { }

            protected override Assembly Load(AssemblyName name)
            {
                string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
                if (name.Name == "Stubs" || name.Name == "Game" || name.Name == "Start" || name.Name == "Game.Tests") return LoadFromAssemblyPath(path);
                return null;
            }
        }

        // Runs a static method of these tests in a load context of its own, for a test that works on the engine
        // in this process yet needs the game's statics fresh (a booted game).
        public static void Isolated(Type type, string method)
        {
            var context = new Fresh();
            try
            {
                Assembly tests = context.LoadFromAssemblyName(type.Assembly.GetName());
                tests.GetType(type.FullName).GetMethod(method, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, null);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            finally
            {
                context.Unload();
            }
        }

        // Inside an Isolated test body: boots the game into this load context from the scene Load, with this save
        // folder, and returns the writer that collects what it prints.
        public static StringWriter Boot(string saveFolder)
        {
            var output = new StringWriter();
            UnityEngine.Random.InitState(1);
            UnityEngine.Host.Boot(AppContext.BaseDirectory, typeof(GameManager).Assembly, "Load", output, saveFolder);
            return output;
        }

        // Inside an Isolated test body: plays the player's commands, one per line.
        public static void Execute(string commands)
        {
            foreach (string c in commands.TrimEnd('\n').Split('\n')) UnityEngine.Host.Execute(c);
        }

        public static string NewSaveFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        // A fresh save folder holding these PlayerPrefs as the stand-in keeps them (strings, floats, else ints); a later value for a key wins.
        public static string SaveFolder(params (string key, object value)[] prefs)
        {
            string folder = NewSaveFolder();
            var json = new Dictionary<string, Dictionary<string, object>>();
            foreach (var p in prefs)
                json[p.key] = new Dictionary<string, object> { { "t", p.value is string ? "s" : p.value is float ? "f" : "i" }, { "v", p.value } };
            File.WriteAllText(Path.Combine(folder, "playerprefs.json"), JsonSerializer.Serialize(json));
            return folder;
        }

        // The output from the first `> text` on (text may end inside a command line or go on past it).
        public static string From(string output, string text)
        {
            return output.Substring(output.IndexOf("> " + text, StringComparison.Ordinal));
        }

        // The output from the first `> command` (the whole command line) on.
        public static string After(string output, string command)
        {
            return From(output, command + "\n");
        }

        // The output from the first `> command` up to the next `> next` (or to the end).
        public static string Between(string output, string command, string next)
        {
            string s = After(output, command);
            int end = s.IndexOf("> " + next + "\n", 2, StringComparison.Ordinal);
            return end < 0 ? s : s.Substring(0, end);
        }

        public static void NoException(string output)
        {
            Assert.DoesNotContain("exception:", output);
            Assert.DoesNotContain("error:", output);
        }

        public static string Play(string commands, string saveFolder = null)
        {
            var context = new Fresh();
            try
            {
                // One seed for the engine's Random, so a run plays out the same each time.
                context.LoadFromAssemblyName(new AssemblyName("Stubs")).GetType("UnityEngine.Random").GetMethod("InitState").Invoke(null, new object[] { 1 });
                Assembly start = context.LoadFromAssemblyName(new AssemblyName("Start"));
                var output = new StringWriter();
                start.GetType("Program").GetMethod("Run").Invoke(null, new object[] { new StringReader(commands), output, saveFolder ?? NewSaveFolder() });
                return output.ToString();
            }
            finally
            {
                context.Unload();
            }
        }
    }
}
