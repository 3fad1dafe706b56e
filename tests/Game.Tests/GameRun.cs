using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;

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
                if (name.Name == "Stubs" || name.Name == "Game" || name.Name == "Start") return LoadFromAssemblyPath(path);
                return null;
            }
        }

        public static string NewSaveFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static string Play(string commands, string saveFolder = null)
        {
            var context = new Fresh();
            try
            {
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
