using System.IO;
using UnityEngine;

namespace Tests
{
    /// <summary>
    /// Starts the game as the host does: the placeholder scene, a first frame, PlayerPrefs in a
    /// folder of the test's own.
    /// </summary>
    static class TestGame
    {
        public const float Dt = 1f / 30f;

        /// <summary>A new user: empty PlayerPrefs, a fixed seed.</summary>
        public static UIControl Launch(int seed = 1)
        {
            string folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            PlayerPrefs.Folder = folder;
            Random.InitState(seed);
            return Restart();
        }

        /// <summary>The app closed and opened again over the same PlayerPrefs.</summary>
        public static UIControl Restart()
        {
            Engine.Clear();
            Host.Scene.Build();
            Engine.Frame(Dt);
            return Object.FindObjectOfType<UIControl>();
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Engine.Frame(Dt);
            }
        }

        /// <summary>A host command line, e.g. "click StartClick" or "drag 0 200 30".</summary>
        public static void Command(string line)
        {
            Host.Program.Command(line, TextWriter.Null);
        }
    }
}
