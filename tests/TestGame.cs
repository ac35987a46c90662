using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Pointer = UnityEngine.InputSystem.Pointer;
using Random = UnityEngine.Random;

namespace Tests
{
    /// <summary>
    /// Starts the game as the host does: the placeholder scene, a first frame, PlayerPrefs in a
    /// folder of the test process's own. Also the look-ups and moves the test files share.
    /// </summary>
    static class TestGame
    {
        public const float Dt = 1f / 30f;

        static readonly string folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

        /// <summary>A new user: empty PlayerPrefs, a fixed seed.</summary>
        public static UIControl Launch(int seed = 1)
        {
            Directory.CreateDirectory(folder);
            File.Delete(Path.Combine(folder, "PlayerPrefs.json"));
            PlayerPrefs.Folder = folder;
            Random.InitState(seed);
            return Restart();
        }

        /// <summary>A user whose save was changed by change before the app opened again.</summary>
        public static UIControl LaunchWith(Action<UserData> change, int seed = 1)
        {
            Launch(seed);
            UserData data = new UserData();
            change(data);
            PlayerPrefs.SetString("UserDatas", JsonUtility.ToJson(data));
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

        public static Transform Canvas => GameObject.Find("Canvas").transform;

        /// <summary>Whether the object at path under the Canvas (a page, a button state) is shown.</summary>
        public static bool Shown(string path) => Canvas.Find(path).gameObject.activeSelf;

        public static string TextOf(string path) => Canvas.Find(path).GetComponent<Text>().text;

        public static GameControl Level => Object.FindObjectOfType<GameControl>();

        /// <summary>The figure tagged Player (a bot's AIControl is a PlayerControl too).</summary>
        public static PlayerControl Player => GameObject.FindGameObjectsWithTag("Player")[0].GetComponent<PlayerControl>();

        /// <summary>The figures of the race, in the order they were placed.</summary>
        public static List<Transform> Figures()
        {
            Transform humans = GameObject.Find("humans").transform;
            List<Transform> list = new List<Transform>();
            for (int i = 0; i < humans.childCount; i++) list.Add(humans.GetChild(i));
            return list;
        }

        public static List<AIControl> Bots()
        {
            List<AIControl> bots = new List<AIControl>();
            foreach (Transform f in Figures())
            {
                if (f.GetComponent<AIControl>() != null) bots.Add(f.GetComponent<AIControl>());
            }
            return bots;
        }

        /// <summary>Platform k's brick plan.</summary>
        public static Transform Plan(int k) => GameObject.Find("brickPlan_" + k + "_1").transform;

        /// <summary>The bricks of a colour lying on platform k (not carried).</summary>
        public static List<Brick> Lying(int k, int color)
        {
            Transform plan = Plan(k);
            List<Brick> list = new List<Brick>();
            for (int i = 0; i < plan.childCount; i++)
            {
                Brick b = plan.GetChild(i).GetComponent<Brick>();
                if (b != null && b.colorID == color) list.Add(b);
            }
            return list;
        }

        /// <summary>Gives a figure bricks by putting it on bricks of its colour on platform k, one a frame.</summary>
        public static void Give(HumanComponent figure, int count, int k = 1)
        {
            for (int i = 0; i < count; i++)
            {
                figure.GetMyTransform().position = Lying(k, figure.GetColorID())[0].transform.position;
                Frames(1);
            }
        }

        /// <summary>Holds a 150 px drag up (full speed) until the condition holds, then lets go.</summary>
        public static void WalkUntil(Func<bool> done)
        {
            Pointer.current.position.SetValue(new Vector2(540, 960));
            Pointer.current.press.SetValue(1);
            Frames(1);
            Pointer.current.position.SetValue(new Vector2(540, 1110));
            for (int i = 0; i < 900 && !done(); i++) Frames(1);
            Pointer.current.press.SetValue(0);
            Frames(1);
        }
    }
}
