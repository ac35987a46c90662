// Placeholder for the Unity scene and prefabs of the game (the .unity scene, the prefabs under
// Resources and their materials, sprites and sounds). Blank and flat: only the names, tags,
// children, components and public fields that the scripts look up. The tops of platforms and of
// unbuilt stairs are at y = 0, doors are standing trigger boxes.
//
// Level layout (game001 and game002, platforms along +Z, x from -10 to 10, tops at y = 0):
//   plan_01 z -14..8, plan_02 z 16..32, plan_03 z 40..56, plan_04 (finish) z 64..76.
//   Brick grids centred on brickPlan_1_1 (0, 0, 1), brickPlan_2_1 (0, 0, 25), brickPlan_3_1
//   (0, 0, 49); the figures start at z = -6.5 (sceneData PlayerPos).
//   Bridges: five a gap at x = -6, -3, 0, 3, 6, each eight stairs of one unit (z 8..16, 32..40,
//   56..64); DoorDown at the bridge start, DoorUp_1 at its end, a rail on each side.
//   Borders along the platforms' edges and the rails are solid walls standing on the ground,
//   higher (5) than a knock-back throws a figure; between the bridge heads the platform's front
//   edge is a wall (IsWall) holding a border.
//   game002 has no bridges from plan_02 to plan_03: a Catapult across plan_02 at z = 29.5 (where
//   brickPlan_2_1 is) throws the figures over the gap's borders, as high as a figure (1.6), to
//   plan_03.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Tellafen.FarlandSkies.LowPoly;

namespace Host
{
    public static class Scene
    {
        // 从UIControl.InitPlayer拷来, 列表位置就是皮肤位置
        static readonly string[] humanRes = { "human_0", "human_17", "human_19", "human_20", "human_22", "human_23",
                "human_25", "human_2", "human_3", "human_5", "human_10", "human_11","human_12","human_13","human_15","human_16",
                "human_18","human_21","human_24","human_28","human_29","human_30","human_32","human_37",
                "human_1","human_4","human_6","human_7","human_8","human_9","human_14","human_26","human_27","human_31","human_33","human_34","human_35","human_36"};

        // 从PlayerControl.InitHuman拷来, 同一位置的模型名
        static readonly string[] characterList = {"Stickman","Stickman_Military","Stickman_Military_2","Stickman_Military_3","Stickman_Military_4",
                "Stickman_Military_4","Stickman_Military_5","Stickman_New_Year","Stickman_Worker","Firefighter",
                "Stickman_Bathrobe","Stickman_Boss","Stickman_Captain","Stickman_Сashier","Stickman_Mexico",
                "Stickman_Military","Stickman_Military_2","Stickman_Military_3","Stickman_Military_5","Stickman_Sailor",
                "Stickman_suit","Stickman_Viking","Stickman_Woman_1","Stickman_Woman_6",
                "DJ","Doctor","Pilferer","Policeman_Stickman","Stickman_Alien",
                "Stickman_Armor","Stickman_Cyborg","Stickman_Ninja","Stickman_Pirate","Stickman_Zombie",
                "Stickman_Woman_2","Stickman_Woman_3","Stickman_Woman_4","Stickman_Woman_5"};

        /// <summary>
        /// Crossed with colors to make 64 material paths such as "material/book/blue", plus one
        /// "material/gray".
        /// </summary>
        static readonly string[] elements = { "brick", "money", "book", "biscuits", "outlet", "phone", "dice", "box" };
        static readonly string[] colors = { "red", "yellow", "blue", "green", "cyan", "orange", "pink", "purple" };
        // 灰色加八种颜色, 下标就是颜色ID (砖的特效子物体也这样命名)
        internal static readonly string[] colorNames = { "gray", "red", "yellow", "blue", "green", "cyan", "orange", "pink", "purple" };
        /// <summary>
        /// Each name is registered under "skyBox/"; BuildSkyDemo loads the last one, "Skybox", as
        /// the render skybox.
        /// </summary>
        static readonly string[] skies = { "Sky 01", "Sky 02", "Sky 03", "Sky 04", "Sky 05", "Skybox" };

        // 平台前沿z (plan_01..plan_03), 宽20
        static readonly float[] planEnd = { 8f, 32f, 56f };
        /// <summary>
        /// Platforms span x from -10 to 10; the side borders and the gap segments along the front
        /// edge are both worked out from this width.
        /// </summary>
        const float planWidth = 20f;
        /// <summary>
        /// The x centres of the five bridges that cross each gap; GapSegments leaves a
        /// stairWidth-wide opening around each one.
        /// </summary>
        static readonly float[] lanes = { -6f, -3f, 0f, 3f, 6f };
        /// <summary>
        /// Each stair is one unit deep, so eight stairs fill an eight-unit gap, for example z 8 to
        /// 16 after plan_01.
        /// </summary>
        const int stairCount = 8;
        /// <summary>
        /// Width of a stair, of its doors and of the opening in the front-edge wall; the rails
        /// stand just outside it.
        /// </summary>
        const float stairWidth = 1.5f;
        // 边/墙/栏杆高过击退: 击退把人脚抛到3.9高 (炸弹冲量10, 飞时重力9.81加3)
        const float wallHeight = 5f;
        // 弹射台前后的边只和人一样高 (人的胶囊高1.6), 弹射的人从上面飞过
        const float figureHeight = 1.6f;

        /// <summary>
        /// The scene's top objects in the order they were made; the host looks for buttons under
        /// them.
        /// </summary>
        internal static List<GameObject> roots = new List<GameObject>();

        public static void Build()
        {
            // Clearing first means a second Build starts roots over, without keeping the tops of
            // an earlier one.
            roots.Clear();
            // Assets come first because BuildSkyDemo loads "skyBox/Skybox" through Resources, and
            // the camera, canvas and levels follow afterwards.
            BuildAssets();

            // 相机要在Canvas之前, CameraControl.Start先拿到UIControl
            GameObject rig = Make("CameraRig", null, Vector3.zero);
            roots.Add(rig);
            rig.AddComponent<CameraControl>();
            // Placed 10 units up and 12 behind the rig, pitched down 40 degrees.
            GameObject cam = Make("Main Camera", rig.transform, new Vector3(0, 10, -12));
            cam.transform.localEulerAngles = new Vector3(40, 0, 0);
            cam.AddComponent<Skybox>();
            cam.AddComponent<AudioListener>();

            BuildCanvas();

            // Empty parents; Show lists the children of "humans" as the figures of the race.
            roots.Add(Make("humans", null, Vector3.zero));
            roots.Add(Make("names", null, Vector3.zero));

            BuildSkyDemo();

            // The two levels are registered as prefabs and not added to roots; Program.Behaviours
            // reaches a loaded level by finding its GameControl instead.
            Resources.Register("gameprefab/game001", BuildLevel("game001", false));
            Resources.Register("gameprefab/game002", BuildLevel("game002", true));
        }

        #region 资源
        static void BuildAssets()
        {
            // Gray has its own path outside the element folders and is registered only once.
            Resources.Register("material/gray", new Material("gray"));
            foreach (string e in elements)
            {
                foreach (string c in colors)
                {
                    Resources.Register("material/" + e + "/" + c, new Material(c));
                }
            }
            foreach (string s in skies)
            {
                Resources.Register("skyBox/" + s, new Material(s));
            }

            for (int i = 0; i < humanRes.Length; i++)
            {
                // Pairs humanRes[i] with characterList[i] by index, so the two lists must stay the
                // same length (38 each) and in the same order.
                Resources.Register("human/" + humanRes[i], BuildHuman(humanRes[i], characterList[i]));
            }

            Resources.Register("box/box_1", BuildBrick());

            // 道具
            GameObject beltShort = Make("belt_short", null, Vector3.zero, "ShortUp");
            // A thin trigger pad 1.5 by 1.5 whose top sits at y 0.1, tagged ShortUp; the long belt
            // below differs only in its 6-unit depth and its LongUp tag.
            Box(beltShort, new Vector3(0, 0.05f, 0), new Vector3(1.5f, 0.1f, 1.5f), true);
            Make("arrows", beltShort.transform, new Vector3(0, 0.1f, 0));
            Resources.Register("prop/belt_short", beltShort);

            GameObject beltLong = Make("belt_long", null, Vector3.zero, "LongUp");
            Box(beltLong, new Vector3(0, 0.05f, 0), new Vector3(1.5f, 0.1f, 6f), true);
            Make("arrows", beltLong.transform, new Vector3(0, 0.1f, 0));
            Resources.Register("prop/belt_long", beltLong);

            GameObject banana = Make("banana", null, Vector3.zero, "Banana");
            // The banana and the bomb have solid (non-trigger) boxes and a Rigidbody, with their
            // bottoms resting at y 0.
            banana.AddComponent<Rigidbody>();
            Box(banana, new Vector3(0, 0.1f, 0), new Vector3(0.5f, 0.2f, 0.5f), false);
            banana.AddComponent<AudioSource>();
            Resources.Register("prop/banana", banana);

            GameObject bomb = Make("bomb", null, Vector3.zero, "Bomb");
            bomb.AddComponent<Rigidbody>();
            Box(bomb, new Vector3(0, 0.25f, 0), new Vector3(0.5f, 0.5f, 0.5f), false);
            bomb.AddComponent<AudioSource>();
            GameObject range = Make("range", bomb.transform, Vector3.zero, "BombRange");
            // A 4 by 2 by 4 trigger tagged BombRange, inactive at first, that covers the ground
            // around the bomb up to a height of 2.
            Box(range, new Vector3(0, 1f, 0), new Vector3(4f, 2f, 4f), true);
            range.SetActive(false);
            Resources.Register("prop/bomb", bomb);
        }

        static GameObject BuildHuman(string name, string character)
        {
            GameObject human = Make(name, null, Vector3.zero, "Human");
            human.AddComponent<Rigidbody>();
            CapsuleCollider cc = human.AddComponent<CapsuleCollider>();
            // Centre 0.8 with height 1.6 puts the capsule from the feet at y 0 up to 1.6; a radius
            // of 0.3 makes it 0.6 wide.
            cc.center = new Vector3(0, 0.8f, 0);
            cc.radius = 0.3f;
            cc.height = 1.6f;
            human.AddComponent<AudioSource>();

            // The look sits on the path model/body/<character name>, and only the body holds the
            // Animator.
            GameObject model = Make("model", human.transform, Vector3.zero);
            GameObject body = Make("body", model.transform, Vector3.zero);
            body.AddComponent<Animator>();
            GameObject mesh = Make(character, body.transform, Vector3.zero);
            mesh.AddComponent<SkinnedMeshRenderer>().sharedMaterial = new Material("skin");

            // The backpack point is 0.9 up and 0.35 behind the figure's origin.
            Make("backpack", human.transform, new Vector3(0, 0.9f, -0.35f));
            return human;
        }

        static GameObject BuildBrick()
        {
            GameObject brick = Make("box_1", null, Vector3.zero, "Brick");
            brick.AddComponent<Rigidbody>();
            // A trigger box 0.5 by 0.2 by 0.3 with its bottom at y 0, so a brick lying on a
            // platform rests on the surface.
            Box(brick, new Vector3(0, 0.1f, 0), new Vector3(0.5f, 0.2f, 0.3f), true);
            // child 0 is the brick's look
            Make("brick", brick.transform, Vector3.zero).AddComponent<MeshRenderer>().sharedMaterial = new Material("gray");
            // Kept inactive; children run in this order: look, trail, then one effect per entry of
            // colorNames.
            GameObject tuowei = Make("tuowei", brick.transform, Vector3.zero);
            tuowei.AddComponent<TrailRenderer>();
            tuowei.SetActive(false);
            // Nine inactive particle children named gray to purple, so a colour ID picks its
            // effect by name.
            foreach (string e in colorNames)
            {
                GameObject effect = Make(e, brick.transform, Vector3.zero);
                effect.AddComponent<ParticleSystem>();
                effect.SetActive(false);
            }
            return brick;
        }
        #endregion

        #region UI
        static void BuildCanvas()
        {
            GameObject canvas = Make("Canvas", null, Vector3.zero);
            roots.Add(canvas);
            // The canvas is both a root and the owner of UIControl, so UIControl's public methods
            // are reachable by Click while the canvas is active.
            UIControl uiCtrl = canvas.AddComponent<UIControl>();

            GameObject namePre = Make("name", null, Vector3.zero);
            namePre.AddComponent<Text>();
            // The name label, crash effect and gold image are made as plain objects and turned
            // into prefabs by Engine.ToPrefab before they are handed to UIControl.
            uiCtrl.namePre = Engine.ToPrefab(namePre);

            GameObject crash = Make("crashEffect", null, Vector3.zero);
            crash.AddComponent<ParticleSystem>();
            uiCtrl.crashEffect = Engine.ToPrefab(crash);

            GameObject gold = Make("goldImg", null, Vector3.zero);
            gold.AddComponent<Image>().sprite = new Sprite("gold");
            gold.AddComponent<GoldControl>();
            uiCtrl.goldImgPre = Engine.ToPrefab(gold);

            // The clip order is click first, then crash.
            uiCtrl.effectClip = new List<AudioClip> { new AudioClip("click"), new AudioClip("crash") };

            // 开始页
            GameObject startPage = Make("startPage", canvas.transform, Vector3.zero);
            // These child names are the ones Program.Show and the "name" command look up, so
            // renaming them breaks both.
            Make("InputName", startPage.transform, Vector3.zero).AddComponent<InputField>();
            Make("gold", startPage.transform, Vector3.zero).AddComponent<Text>();
            Make("level", startPage.transform, Vector3.zero).AddComponent<Text>();

            // 设置页: 0 震动, 1 音效
            GameObject setPage = Make("settingPage", canvas.transform, Vector3.zero);
            GameObject didText = Make("didText", setPage.transform, Vector3.zero);
            didText.AddComponent<Text>();
            // The text is hidden until something activates it; Show reports it as shown or hidden.
            didText.SetActive(false);
            uiCtrl.setBtns = new List<GameObject>();
            foreach (string b in new string[] { "vibrateBtn", "soundBtn" })
            {
                GameObject btn = Make(b, setPage.transform, Vector3.zero);
                // "on" is made before "off" so that it is child 0, which Program.OnOff reads.
                Make("on", btn.transform, Vector3.zero);
                Make("off", btn.transform, Vector3.zero);
                uiCtrl.setBtns.Add(btn);
            }
            // Every page except startPage ends up inactive, so once Build is done startPage is the
            // only open page.
            setPage.SetActive(false);

            BuildShop(canvas, uiCtrl);

            GameObject winPage = Make("winPage", canvas.transform, Vector3.zero);
            Make("reward", winPage.transform, Vector3.zero).AddComponent<Text>();
            Make("gold", winPage.transform, Vector3.zero).AddComponent<Text>();
            winPage.SetActive(false);

            GameObject losePage = Make("losePage", canvas.transform, Vector3.zero);
            losePage.SetActive(false);

            Make("sound", canvas.transform, Vector3.zero).AddComponent<AudioSource>();
        }

        static void BuildShop(GameObject canvas, UIControl uiCtrl)
        {
            GameObject shopPage = Make("shopPage", canvas.transform, Vector3.zero);
            Shop shop = shopPage.AddComponent<Shop>();
            shop.uiCtrl = uiCtrl;
            // Each sprite list holds an idle and a selected sprite for every tab in turn, so tab l
            // uses index l*2 and l*2+1; the colour tab (l = 1) uses items 2 and 3.
            shop.btnBg = new List<Sprite> { new Sprite("tab_idle"), new Sprite("tab_selected") };
            shop.itemBg = new List<Sprite>();
            shop.priceBg = new List<Sprite>();
            shop.chooseBg = new List<Sprite>();
            string[] tabs = { "skin", "color", "brick" };
            foreach (string t in tabs)
            {
                shop.itemBg.Add(new Sprite(t + "_item"));
                shop.itemBg.Add(new Sprite(t + "_item_selected"));
                shop.priceBg.Add(new Sprite(t + "_price"));
                shop.priceBg.Add(new Sprite(t + "_price_selected"));
                shop.chooseBg.Add(new Sprite(t + "_choose"));
                shop.chooseBg.Add(new Sprite(t + "_choose_selected"));
            }

            // The three tab buttons sit at x -200, 0 and 200, all at y 400.
            float x = -200;
            foreach (string t in tabs)
            {
                GameObject btn = Make(t + "Btn", shopPage.transform, new Vector3(x, 400, 0));
                btn.AddComponent<Image>().sprite = shop.btnBg[0];
                Make("label", btn.transform, Vector3.zero);
                x += 200;
            }

            string[] lists = { "skins", "colors", "bricks" };
            // 38 skins, one for each entry of humanRes, and 8 colours and 8 bricks, one for each
            // entry of colors.
            int[] counts = { 38, 8, 8 };
            for (int l = 0; l < lists.Length; l++)
            {
                GameObject list = Make(lists[l], shopPage.transform, Vector3.zero);
                GameObject view = Make("view", list.transform, Vector3.zero);
                GameObject content = Make("content", view.transform, Vector3.zero);
                for (int i = 0; i < counts[l]; i++)
                {
                    // Every item gets the same five children: bg, labBg, price, icon and ying,
                    // with the icon and shadow sprites numbered by the item's index.
                    GameObject item = Make("item_" + i, content.transform, Vector3.zero);
                    Make("bg", item.transform, Vector3.zero).AddComponent<Image>().sprite = shop.itemBg[l * 2];
                    Make("labBg", item.transform, Vector3.zero).AddComponent<Image>().sprite = shop.priceBg[l * 2];
                    Make("price", item.transform, Vector3.zero).AddComponent<Image>();
                    Make("icon", item.transform, Vector3.zero).AddComponent<Image>().sprite = new Sprite(tabs[l] + "_icon_" + i);
                    Make("ying", item.transform, Vector3.zero).AddComponent<Image>().sprite = new Sprite(tabs[l] + "_shadow_" + i);
                }
                // 第0页先开着, Shop.Start从它切到第1页
                list.SetActive(l == 0);
            }

            // Both buy buttons are bare objects without components.
            Make("buyBtn", shopPage.transform, Vector3.zero);
            Make("freeBuyBtn", shopPage.transform, Vector3.zero);
            Make("gold", shopPage.transform, Vector3.zero).AddComponent<Text>();
            shopPage.SetActive(false);
        }

        static void BuildSkyDemo()
        {
            // Works only because BuildAssets has already registered "skyBox/Skybox" by this point.
            RenderSettings.skybox = Resources.Load<Material>("skyBox/Skybox");

            GameObject controller = Make("SkyboxController", null, Vector3.zero);
            controller.AddComponent<SkyboxController>();
            // The controller and the cycle manager are separate roots; Show finds each of them
            // with FindObjectOfType.
            roots.Add(controller);
            GameObject cycle = Make("SkyboxCycleManager", null, Vector3.zero);
            cycle.AddComponent<SkyboxCycleManager>();
            roots.Add(cycle);

            GameObject demo = Make("SkyboxDemo", null, Vector3.zero);
            // The demo is a root that is never deactivated, so Click can always reach OnClick,
            // ToggleCloudsRotation and OnValueChanged through Program.Behaviours.
            roots.Add(demo);
            Make("CloudsRotationButton", demo.transform, Vector3.zero).AddComponent<CloudsRotationButton>();
            Make("PauseButton", demo.transform, Vector3.zero).AddComponent<PausetButton>();
            GameObject slider = Make("TimeSlider", demo.transform, Vector3.zero);
            slider.AddComponent<Slider>();
            slider.AddComponent<TimeSlider>();
        }
        #endregion

        #region 关卡
        static GameObject BuildLevel(string name, bool catapult)
        {
            GameObject level = Make(name, null, Vector3.zero);

            // 平台: plan_01 深22 (起点后面留地方), plan_02/plan_03 深16, plan_04 终点深12
            Plan(level, "plan_01", -3f, 22f);
            Plan(level, "plan_02", 24f, 16f);
            Plan(level, "plan_03", 48f, 16f);
            Plan(level, "plan_04", 70f, 12f);

            // 边: 两侧, 起点后沿, 终点前沿
            SideBorders(level, -3f, 22f);
            SideBorders(level, 24f, 16f);
            SideBorders(level, 48f, 16f);
            SideBorders(level, 70f, 12f);
            // At z -14.1 and 0.2 thick, this border covers -14.2 to -14.0, just behind plan_01's
            // back edge; border_end at 76.1 sits just past plan_04's front edge in the same way.
            Border(level.transform, "border_back", new Vector3(0, 0, -14.1f), new Vector3(planWidth, wallHeight, 0.2f));
            Border(level.transform, "border_end", new Vector3(0, 0, 76.1f), new Vector3(planWidth, wallHeight, 0.2f));

            // One stage for each gap, k = 0 to 2, whose front edge is planEnd[k].
            for (int k = 0; k < 3; k++)
            {
                float zEnd = planEnd[k];
                GameObject stage = Make("stage_" + (k + 1), level.transform, Vector3.zero);
                if (k == 1 && catapult)
                {
                    // 弹射台: 方块点就在弹射台上, AI走到这里就被弹到plan_03
                    Make("brickPlan_2_1", stage.transform, new Vector3(0, 0, 29.5f));
                    Make("bridge", stage.transform, Vector3.zero);
                    GameObject cat = Make("Catapult", stage.transform, new Vector3(0, 0, 29.5f), "Catapult");
                    // A 12 by 1 pad whose box spans y -0.1 to 0, so its top is level with the
                    // platform surface.
                    Box(cat, new Vector3(0, -0.05f, 0), new Vector3(12f, 0.1f, 1f), false);
                    // Placed at z 32.1 and 39.9, just past plan_02's front edge and just before
                    // plan_03's back edge, both only figureHeight high.
                    Border(stage.transform, "border_front", new Vector3(0, 0, zEnd + 0.1f), new Vector3(planWidth, figureHeight, 0.2f));
                    Border(stage.transform, "border_back", new Vector3(0, 0, zEnd + 7.9f), new Vector3(planWidth, figureHeight, 0.2f));
                    continue;
                }

                // The brick-grid centre for stages 1 and 3: z 1 on plan_01 and z 49 on plan_03; z
                // 25 is left for stage 2 when a level has no catapult.
                Vector3 planPos = k == 0 ? new Vector3(0, 0, 1f) : (k == 1 ? new Vector3(0, 0, 25f) : new Vector3(0, 0, 49f));
                Make("brickPlan_" + (k + 1) + "_1", stage.transform, planPos);
                GameObject bridge = Make("bridge", stage.transform, Vector3.zero);
                for (int b = 0; b < lanes.Length; b++)
                {
                    BuildBridge(bridge, "point_" + (b + 1), new Vector3(lanes[b], 0, zEnd));
                }

                // 桥之间: 前沿是墙(IsWall, 里面一条边), 下一平台后沿是边
                float[] gaps = GapSegments();
                for (int g = 0; g < gaps.Length; g += 2)
                {
                    // The first pair (-10, -6.75) gives a wall centred at x -8.375 and 3.25 wide.
                    float cx = (gaps[g] + gaps[g + 1]) / 2f;
                    float w = gaps[g + 1] - gaps[g];
                    // The IsWall object is tagged but has no collider of its own; the border made
                    // as its child at local zero supplies the solid box.
                    GameObject wall = Make("wall_" + (g / 2 + 1), stage.transform, new Vector3(cx, 0, zEnd + 0.1f), "IsWall");
                    Border(wall.transform, "border", Vector3.zero, new Vector3(w, wallHeight, 0.2f));
                    // Matches the wall on the far side at zEnd + 7.9, just before the next
                    // platform begins at zEnd + 8.
                    Border(stage.transform, "border_" + (g / 2 + 1), new Vector3(cx, 0, zEnd + 7.9f), new Vector3(w, wallHeight, 0.2f));
                }
            }
            return level;
        }

        static GameObject Plan(GameObject level, string name, float z, float depth)
        {
            GameObject plan = Make(name, level.transform, new Vector3(0, 0, z), "Plan");
            // A one-unit slab whose box centre is 0.5 down, so its top surface lies at y 0.
            Box(plan, new Vector3(0, -0.5f, 0), new Vector3(planWidth, 1f, depth), false);
            return plan;
        }

        static void SideBorders(GameObject level, float z, float depth)
        {
            // At x ±10.1 and 0.2 thick, the inner faces meet the platform's sides at ±10, and each
            // border has the depth of its platform.
            Border(level.transform, "border_left", new Vector3(-planWidth / 2f - 0.1f, 0, z), new Vector3(0.2f, wallHeight, depth));
            Border(level.transform, "border_right", new Vector3(planWidth / 2f + 0.1f, 0, z), new Vector3(0.2f, wallHeight, depth));
        }

        /// <summary>
        /// The x ranges of a platform edge between the bridges, as pairs (from, to).
        /// </summary>
        static float[] GapSegments()
        {
            List<float> gaps = new List<float>();
            // Starts at the left edge and alternates: a gap ends half a stair width before a lane
            // and the next one starts half a stair width after it.
            float from = -planWidth / 2f;
            foreach (float lane in lanes)
            {
                gaps.Add(from);
                gaps.Add(lane - stairWidth / 2f);
                from = lane + stairWidth / 2f;
            }
            // With the five lanes this gives six pairs: (-10, -6.75), (-5.25, -3.75), (-2.25,
            // -0.75), (0.75, 2.25), (3.75, 5.25), (6.75, 10).
            gaps.Add(from);
            gaps.Add(planWidth / 2f);
            return gaps.ToArray();
        }

        /// <summary>
        /// A bridge point at the platform edge: stairs along +Z, the down door at the start facing
        /// along the bridge, the up door at the end facing back, and a rail on each side.
        /// </summary>
        static void BuildBridge(GameObject bridge, string name, Vector3 pos)
        {
            // A single material per bridge is shared by its eight stairs.
            Material stairMat = new Material("stair");
            GameObject point = Make(name, bridge.transform, pos);
            GameObject stairs = Make("stair", point.transform, Vector3.zero);
            for (int i = 0; i < stairCount; i++)
            {
                // Stair i sits at local z 0.5 + i, so stair_1 covers 0 to 1 from the point and
                // stair_8 covers 7 to 8.
                GameObject stair = Make("stair_" + (i + 1), stairs.transform, new Vector3(0, 0, 0.5f + i), "Stair");
                // The box centre is 0.1 down with a height of 0.2, so each stair's top lies at y
                // 0, level with the platform.
                Box(stair, new Vector3(0, -0.1f, 0), new Vector3(stairWidth, 0.2f, 1f), false);
                MeshRenderer mr = stair.AddComponent<MeshRenderer>();
                mr.sharedMaterial = stairMat;
                // Starts hidden; Program.Show counts a stair as laid only once its renderer is
                // enabled.
                mr.enabled = false;
                // 台阶前沿, 没砖时挡住
                GameObject next = Make("NextStair", stair.transform, new Vector3(0, 0, -0.45f), "NextStair");
                // Centred 0.45 back and 0.1 deep, this box covers local z -0.5 to -0.4, the near
                // edge of its stair.
                Box(next, new Vector3(0, -0.1f, 0), new Vector3(stairWidth, 0.2f, 0.1f), false);
            }

            GameObject down = Make("DoorDown", point.transform, Vector3.zero, "DoorDown");
            // A 2-unit-high trigger at the start of the bridge.
            Box(down, new Vector3(0, 1f, 0), new Vector3(stairWidth, 2f, 1f), true);
            GameObject up = Make("DoorUp_1", point.transform, new Vector3(0, 0, stairCount), "DoorUp_1");
            // Placed at z 8, the end of the eighth stair, and turned 180 degrees so that it faces
            // back along the bridge.
            up.transform.localEulerAngles = new Vector3(0, 180, 0);
            Box(up, new Vector3(0, 1f, 0), new Vector3(stairWidth, 2f, 1f), true);

            // The rails stand at x ±0.8, just outside the 1.5-wide stairs, and are centred at z 4
            // with a length of 8, so they run along the whole bridge.
            Border(point.transform, "rail_left", new Vector3(-stairWidth / 2f - 0.05f, 0, stairCount / 2f), new Vector3(0.1f, wallHeight, stairCount));
            Border(point.transform, "rail_right", new Vector3(stairWidth / 2f + 0.05f, 0, stairCount / 2f), new Vector3(0.1f, wallHeight, stairCount));
        }

        /// <summary>
        /// A border is a solid wall standing on the ground, size.y high, so walking, sliding and
        /// knock-backs do not take a figure through or over it. The point where a figure meets it
        /// (the point of the boxes' overlap nearest the figure's position) is on its face at the
        /// figure's feet and points straight at the border.
        /// </summary>
        static void Border(Transform parent, string name, Vector3 pos, Vector3 size)
        {
            GameObject border = Make(name, parent, pos, "Border");
            // Lifting the box centre by half its height puts the border's bottom at the
            // parent-relative y 0 given by pos.
            Box(border, new Vector3(0, size.y / 2f, 0), size, false);
        }
        #endregion

        static GameObject Make(string name, Transform parent, Vector3 localPos, string tag = null)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
            {
                // The parent is set before the local position, so localPos is taken relative to
                // the parent; with no parent it is a position in the scene.
                go.transform.SetParent(parent);
            }
            go.transform.localPosition = localPos;
            if (tag != null)
            {
                // With no tag given, the object keeps its default tag.
                go.tag = tag;
            }
            return go;
        }

        static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
        {
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.center = center;
            box.size = size;
            box.isTrigger = trigger;
            return box;
        }
    }
}
