// Does Unity's part for the game: loads the placeholder scene (Scene.cs), runs frames of 1/30 s
// and stands in for the screen and the finger with commands read from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using Pointer = UnityEngine.InputSystem.Pointer;
using UnityEngine.UI;
using Tellafen.FarlandSkies.LowPoly;

namespace Host
{
    /// <summary>
    /// Drives the game from standard input: Main builds the scene and runs a first frame, then
    /// hands each input line to Command. Click, Drag and Show reach the game through
    /// GameObject.Find and the Engine frame loop, so they depend on Scene.Build having run first.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Every frame the host runs advances the game by this fixed step of about 0.0333 s, so
        /// "frames 30" is one second of game time and "frames 90" is three.
        /// </summary>
        const float frameTime = 1f / 30f;
        /// <summary>
        /// Show checks these canvas children in this order, so this order is also the order of the
        /// page lines it prints.
        /// </summary>
        static readonly string[] pages = { "startPage", "settingPage", "shopPage", "winPage", "losePage" };

        public static void Main()
        {
            // Set before Engine.Clear, Scene.Build and the first frame, so no scene code runs
            // before the folder is in place.
            PlayerPrefs.Folder = Directory.GetCurrentDirectory();
            Engine.Clear();
            Scene.Build();
            // 第一帧: UIControl.Start 读数据, 建关卡
            Engine.Frame(frameTime);

            string line;
            // The loop ends either at end of input, when ReadLine returns null, or when Command
            // returns false for "quit".
            while ((line = Console.ReadLine()) != null)
            {
                if (!Command(line, Console.Out))
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Runs one command line; false for quit.
        /// </summary>
        public static bool Command(string line, TextWriter output)
        {
            // Empty entries are dropped, so extra spaces between words change nothing, and a blank
            // or all-space line gives zero parts and is skipped.
            string[] parts = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
            {
                return true;
            }

            switch (parts[0])
            {
                case "quit":
                    return false;
                case "frames":
                    // Runs the given number of fixed frames one after another; with a count of 0
                    // or less the loop runs no frames.
                    Frames(int.Parse(parts[1]));
                    break;
                case "click":
                    // The optional third word stays a string here, and Click parses it as an int
                    // or a float depending on the parameter type of the method it finds.
                    Click(parts[1], parts.Length > 2 ? parts[2] : null, output);
                    break;
                case "name":
                    // The name field belongs to startPage, so this command only works while that
                    // page object is active.
                    if (!Open("startPage"))
                    {
                        output.WriteLine("nothing on screen has the name field");
                        break;
                    }
                    // Cuts the text from the trimmed line instead of joining parts, so spaces
                    // inside the name survive: "name  big red" gives "big red", because
                    // Substring(4) drops the four letters of "name" and the second Trim drops the
                    // gap.
                    string text = line.Trim().Substring(4).Trim();
                    InputField input = GameObject.Find("Canvas").transform.Find("startPage/InputName").GetComponent<InputField>();
                    input.text = text;
                    // The text is set and then onEndEdit is invoked with that same text, so
                    // whatever listens to the end of an edit gets the new name exactly as a
                    // finished typing would send it.
                    input.onEndEdit.Invoke(text);
                    break;
                case "drag":
                    // All three numbers are parsed with the invariant culture, so "drag 0 -300.5
                    // 10" reads a dot decimal whatever the machine's locale.
                    Drag(float.Parse(parts[1], CultureInfo.InvariantCulture), float.Parse(parts[2], CultureInfo.InvariantCulture), int.Parse(parts[3]));
                    break;
                case "show":
                    // Show already ends every line it builds with a line break, so Write is used
                    // here rather than WriteLine.
                    output.Write(Show());
                    break;
                default:
                    output.WriteLine("unknown command: " + parts[0]);
                    break;
            }
            // Unknown commands and the messages from failed commands still return true, so one bad
            // line never ends the session.
            return true;
        }

        static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Engine.Frame(frameTime);
            }
        }

        // 按钮所在的页; null: 天空盒演示的控件, 一直在屏幕上
        static readonly Dictionary<string, string> buttonPages = new Dictionary<string, string>
        {
            { "StartClick", "startPage" }, { "StartAd", "startPage" }, { "ShowShop", "startPage" }, { "ShowSetting", "startPage" },
            { "WinBack", "winPage" }, { "WinAd", "winPage" },
            { "LoseBack", "losePage" }, { "LoseAd", "losePage" },
            { "ShowList", "shopPage" }, { "ItemClick", "shopPage" }, { "ShopBuy", "shopPage" }, { "AdBuy", "shopPage" }, { "ShopBack", "shopPage" },
            { "SettingClick", "settingPage" }, { "ClickContinue", "settingPage" }, { "SettingBack", "settingPage" },
            { "OnClick", null }, { "ToggleCloudsRotation", null }, { "OnValueChanged", null },
        };

        /// <summary>
        /// Uses activeSelf, the page object's own flag, not whether its parents are active; the
        /// page is found by name under the object called "Canvas".
        /// </summary>
        static bool Open(string page)
        {
            return GameObject.Find("Canvas").transform.Find(page).gameObject.activeSelf;
        }

        /// <summary>
        /// Presses a button of the open page (or a skybox control): calls the public method of the
        /// first active behaviour that has it, as the button or slider would, then runs one frame.
        /// </summary>
        static void Click(string method, string number, TextWriter output)
        {
            string page;
            // A page of null marks a control that is always on screen, so for those only the
            // method lookup below can fail.
            if (!buttonPages.TryGetValue(method, out page) || (page != null && !Open(page)))
            {
                output.WriteLine("nothing on screen has that button: " + method);
                return;
            }
            // Only a method with exactly this many parameters matches, so "click OnValueChanged
            // 0.5" reaches a one-parameter method while "click OnClick" reaches a parameterless
            // one.
            int argCount = number == null ? 0 : 1;
            // Behaviours lists the scene's top objects before the level, so when several
            // behaviours have a matching method, the one under the earlier top object wins.
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                foreach (MethodInfo info in behaviour.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
                {
                    ParameterInfo[] ps = info.GetParameters();
                    if (info.Name != method || ps.Length != argCount)
                    {
                        continue;
                    }
                    object[] args = new object[argCount];
                    if (argCount == 1)
                    {
                        // An int parameter gets int.Parse and any other type gets float.Parse, so
                        // "click ItemClick 3" passes the int 3 to an int parameter but would pass
                        // 3.0f to a float one.
                        if (ps[0].ParameterType == typeof(int))
                        {
                            args[0] = int.Parse(number, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            args[0] = float.Parse(number, CultureInfo.InvariantCulture);
                        }
                    }
                    // The call is followed by a single frame and an immediate return, so at most
                    // one behaviour is invoked per click.
                    info.Invoke(behaviour, args);
                    Engine.Frame(frameTime);
                    return;
                }
            }
            // Reached when the page is open but no enabled behaviour on an active object has a
            // public method with that name and parameter count.
            output.WriteLine("nothing on screen has that button: " + method);
        }

        /// <summary>
        /// The enabled behaviours of active objects: the scene's top objects in order, then the
        /// level the game instantiated.
        /// </summary>
        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            // Copies Scene.roots so that adding the level object here leaves the scene's own list
            // unchanged.
            List<GameObject> tops = new List<GameObject>(Scene.roots);
            // FindObjectOfType returns at most one GameControl, and that object's game object is
            // walked last, after every scene top.
            GameControl level = UnityEngine.Object.FindObjectOfType<GameControl>();
            if (level != null)
            {
                tops.Add(level.gameObject);
            }
            foreach (GameObject top in tops)
            {
                AddBehaviours(top.transform, list);
            }
            return list;
        }

        static void AddBehaviours(Transform tran, List<MonoBehaviour> list)
        {
            // Returns before reading components, so a whole inactive subtree is pruned, since its
            // children can't be active in the hierarchy either.
            if (!tran.gameObject.activeInHierarchy)
            {
                return;
            }
            // Walks depth first: an object's own enabled behaviours come before any of its
            // children's, and children are taken in index order.
            foreach (MonoBehaviour behaviour in tran.GetComponents<MonoBehaviour>())
            {
                if (behaviour.enabled)
                {
                    list.Add(behaviour);
                }
            }
            for (int i = 0; i < tran.childCount; i++)
            {
                AddBehaviours(tran.GetChild(i), list);
            }
        }

        /// <summary>
        /// Presses at the screen centre, moves the finger by dx, dy pixels, holds it there for
        /// count frames, releases and runs one more frame.
        /// </summary>
        static void Drag(float dx, float dy, int count)
        {
            // Half of a 1080 by 1920 screen: every drag starts from this point.
            Vector2 centre = new Vector2(540, 960);
            Pointer.current.position.SetValue(centre);
            Pointer.current.press.SetValue(1);
            // One frame with the finger pressed at the centre lets the game see where the press
            // begins before the finger moves.
            Engine.Frame(frameTime);
            Pointer.current.position.SetValue(centre + new Vector2(dx, dy));
            // The finger stays at the moved point for count frames; with the release frame after
            // it, "drag 0 200 10" runs 12 frames in total.
            Frames(count);
            Pointer.current.press.SetValue(0);
            Engine.Frame(frameTime);
        }

        /// <summary>
        /// What the screen would show: the open pages and their texts, the figures of the race,
        /// the bricks lying on the platforms and the stairs laid, per colour, and the skybox
        /// controls.
        /// </summary>
        public static string Show()
        {
            StringBuilder sb = new StringBuilder();
            Transform canvas = GameObject.Find("Canvas").transform;
            bool anyPage = false;
            foreach (string page in pages)
            {
                Transform tran = canvas.Find(page);
                // Pages whose own flag is off are skipped entirely; any number of pages can be
                // listed if several are active at once.
                if (!tran.gameObject.activeSelf)
                {
                    continue;
                }
                anyPage = true;
                sb.Append("page ").Append(page);
                if (page == "startPage")
                {
                    sb.Append(": gold ").Append(TextOf(tran, "gold"))
                        .Append(", level ").Append(TextOf(tran, "level"))
                        .Append(", name \"").Append(tran.Find("InputName").GetComponent<InputField>().text).Append("\"");
                }
                else if (page == "settingPage")
                {
                    sb.Append(": vibration ").Append(OnOff(tran.Find("vibrateBtn")))
                        .Append(", sound ").Append(OnOff(tran.Find("soundBtn")))
                        .Append(", didText ").Append(tran.Find("didText").gameObject.activeSelf ? "shown" : "hidden");
                }
                else if (page == "shopPage")
                {
                    sb.Append(": gold ").Append(TextOf(tran, "gold"));
                }
                else if (page == "winPage")
                {
                    sb.Append(": reward ").Append(TextOf(tran, "reward")).Append(", gold ").Append(TextOf(tran, "gold"));
                }
                sb.AppendLine();
            }
            if (!anyPage)
            {
                // When no listed page is active, the screen is taken to show the race itself.
                sb.AppendLine("page none (the race)");
            }

            GameControl level = UnityEngine.Object.FindObjectOfType<GameControl>();
            sb.AppendLine("level scene " + (level != null ? level.gameObject.name : "none"));

            Transform humans = GameObject.Find("humans").transform;
            for (int i = 0; i < humans.childCount; i++)
            {
                Transform human = humans.GetChild(i);
                HumanComponent hc = human.GetComponent<HumanComponent>();
                Vector3 p = human.position;
                // GetColorID indexes Scene.colorNames, so it has to stay within 0 to 8 (gray plus
                // the eight colours); the player is told apart from the bots only by the "Player"
                // tag.
                sb.Append("figure ").Append(Scene.colorNames[hc.GetColorID()]).Append(" (").Append(hc.GetColorID()).Append(") ")
                    .Append(human.CompareTag("Player") ? "player" : "bot")
                    .Append(" at (").Append(F(p.x)).Append(", ").Append(F(p.y)).Append(", ").Append(F(p.z)).Append(")")
                    .Append(", bricks ").Append(hc.GetBackpackLength())
                    .Append(hc.GetIsOver() ? ", over" : ", racing")
                    .AppendLine();
            }

            // 平台上的砖 (背包里的不算)
            int[] lying = new int[Scene.colorNames.Length];
            foreach (GameObject brick in GameObject.FindGameObjectsWithTag("Brick"))
            {
                // Counts only bricks whose parent has a BrickPlan, so bricks carried in a backpack
                // or lying elsewhere are left out.
                if (brick.transform.parent.GetComponent<BrickPlan>() != null)
                {
                    lying[brick.GetComponent<Brick>().colorID]++;
                }
            }
            string bricks = "";
            for (int i = 0; i < lying.Length; i++)
            {
                if (lying[i] > 0)
                {
                    // Only colours with a count above zero are listed, in colour-ID order, giving
                    // a line such as " red 3 blue 2".
                    bricks += " " + Scene.colorNames[i] + " " + lying[i];
                }
            }
            sb.AppendLine("bricks on the platforms:" + (bricks == "" ? " none" : bricks));

            // A sorted dictionary lists the stair colours alphabetically by material name, so the
            // output stays stable from run to run.
            SortedDictionary<string, int> laid = new SortedDictionary<string, int>();
            foreach (GameObject stair in GameObject.FindGameObjectsWithTag("Stair"))
            {
                MeshRenderer mr = stair.GetComponent<MeshRenderer>();
                // A stair counts as laid only while its renderer is enabled; Scene builds every
                // stair with its renderer off.
                if (mr.enabled)
                {
                    // Strips the " (Instance)" suffix so that instanced copies are counted under
                    // the plain name of the material they came from.
                    string name = mr.material.name.Replace(" (Instance)", "");
                    laid[name] = laid.ContainsKey(name) ? laid[name] + 1 : 1;
                }
            }
            sb.Append("stairs laid:");
            if (laid.Count == 0)
            {
                sb.Append(" none");
            }
            foreach (KeyValuePair<string, int> pair in laid)
            {
                sb.Append(" ").Append(pair.Key).Append(" ").Append(pair.Value);
            }
            sb.AppendLine();

            SkyboxController sky = UnityEngine.Object.FindObjectOfType<SkyboxController>();
            SkyboxCycleManager cycle = UnityEngine.Object.FindObjectOfType<SkyboxCycleManager>();
            // Reads one SkyboxController and one SkyboxCycleManager; Scene.BuildSkyDemo makes
            // exactly one of each.
            sb.Append("skybox: clouds rotation ").Append(F(sky.CloudsRotation))
                .Append(", paused ").Append(cycle.Paused ? "yes" : "no")
                .Append(", progress ").Append(cycle.CycleProgress.ToString("0.000", CultureInfo.InvariantCulture))
                .AppendLine();
            return sb.ToString();
        }

        static string TextOf(Transform page, string child)
        {
            return page.Find(child).GetComponent<Text>().text;
        }

        static string OnOff(Transform btn)
        {
            // Child 0 of each setting button is the "on" object that Scene makes first, so its own
            // active flag decides between "on" and "off".
            return btn.GetChild(0).gameObject.activeSelf ? "on" : "off";
        }

        static string F(float f)
        {
            string s = f.ToString("0.0", CultureInfo.InvariantCulture);
            // Small negative values such as -0.04 round to "-0.0", which is printed as "0.0" so a
            // figure standing still doesn't flicker between two spellings of zero.
            return s == "-0.0" ? "0.0" : s;
        }
    }
}
