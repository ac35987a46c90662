using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The race: launch, start (plain and with the video bonus), steering, bricks, stairs, doors,
    /// finish, catapult, falling off and the camera, on the placeholder scene (host/Scene.cs:
    /// platforms along +Z, bridge lane point_3 at x = 0, stairs z 8..16, 32..40, 56..64).
    /// </summary>
    public class RaceTests
    {
        const int Red = 1; // a new save plays colour 1

        static Transform Rig => UnityEngine.Object.FindObjectOfType<CameraControl>().transform;

        static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) =>
            Assert.True((expected - actual).magnitude <= tolerance, "expected " + expected + ", got " + actual);

        /// <summary>A new user clicks Start; the bots are stopped where they stand.</summary>
        static PlayerControl Race()
        {
            TestGame.Launch(1);
            Umeng.GA.Calls.Clear();
            TestGame.Command("click StartClick");
            return Player(false);
        }

        /// <summary>The player; the bots run or stand still.</summary>
        static PlayerControl Player(bool bots)
        {
            foreach (AIControl bot in TestGame.Bots()) bot.enabled = bots;
            return TestGame.Player;
        }

        /// <summary>A rival's colour.</summary>
        static int Other() => TestGame.Bots()[0].GetColorID();

        /// <summary>The free brick spots of a platform (BrickPlan's private pool; nothing shows them).</summary>
        static int Spots(int k)
        {
            FieldInfo f = typeof(BrickPlan).GetField("posArr", BindingFlags.NonPublic | BindingFlags.Instance);
            return ((List<Vector3>)f.GetValue(TestGame.Plan(k).GetComponent<BrickPlan>())).Count;
        }

        /// <summary>Stair n of the middle bridge (x = 0) of stage k.</summary>
        static MeshRenderer Stair(int stage, int n) =>
            TestGame.Level.transform.Find("stage_" + stage + "/bridge/point_3/stair/stair_" + n).GetComponent<MeshRenderer>();

        static void Lay(int stage, int n, int color)
        {
            Stair(stage, n).enabled = true;
            Stair(stage, n).material = TestGame.Level.GetManColor(color);
        }

        [Fact]
        public void Launch_ReadsData_BuildsLevelOne_ShowsStartPage()
        {
            TestGame.Launch(1);
            Assert.False(PlayerPrefs.HasKey("UserDatas"));
            Assert.True(TestGame.Shown("startPage"));
            Assert.Equal("0", TestGame.TextOf("startPage/gold"));
            Assert.Equal("1", TestGame.TextOf("startPage/level"));

            // Level 1 of levelData: scene game001 under sky "Sky 01".
            Assert.Equal("game001(Clone)", TestGame.Level.gameObject.name);
            Assert.Equal("Sky 01", GameObject.Find("Main Camera").GetComponent<Skybox>().material.name);
            Assert.Empty(TestGame.Figures());

            // Every platform has its BrickPlan. Platform 1's 14x14 grid loses the two front cells
            // before each of the five bridges, whose rays meet the down door instead of the platform.
            for (int k = 1; k <= 3; k++)
                Assert.NotNull(TestGame.Plan(k).GetComponent<BrickPlan>());
            Assert.Equal(196 - 10, Spots(1));

            // The first change creates the save, over the defaults.
            TestGame.Command("name Ann");
            UserData saved = JsonUtility.FromJson<UserData>(PlayerPrefs.GetString("UserDatas"));
            Assert.Equal(new object[] { "Ann", 0, 0, 1 }, new object[] { saved.name, saved.curLevel, saved.gold, saved.curColor });
        }

        [Fact]
        public void StartClick_LaysBricks_PlacesFiveFigures_PlayerInTheMiddle()
        {
            PlayerControl p = Race();
            Assert.False(TestGame.Shown("startPage"));
            Assert.Contains("StartLevel 1", Umeng.GA.Calls);

            List<Transform> figures = TestGame.Figures();
            Assert.Equal(5, figures.Count);
            HashSet<int> colors = new HashSet<int>();
            foreach (Transform f in figures)
            {
                int c = f.GetComponent<HumanComponent>().GetColorID();
                colors.Add(c);
                Assert.Equal(20, TestGame.Lying(1, c).Count);
            }
            Assert.Equal(5, colors.Count);

            Assert.Same(p.transform, figures[2]);
            Assert.Equal("Player", p.gameObject.tag);
            Assert.Equal(Red, p.colorID);
            Near(new Vector3(0, 0, -6.5f), p.transform.position);
            Near(p.transform.position, Rig.position);
        }

        [Fact]
        public void StartAd_PutsFiveBricksAtThePlayersSpot_AndStarts()
        {
            TestGame.Launch(1);
            Umeng.Analytics.Calls.Clear();
            TestGame.Command("click StartAd");
            TestGame.Frames(4);
            Assert.Equal(new[] { "Event 5xBox0", "Event 5xBox1" }, Umeng.Analytics.Calls);
            Assert.False(TestGame.Shown("startPage"));
            PlayerControl p = Player(true);
            Near(new Vector3(0, 0, -6.5f), p.transform.position);
            // The player stands on the five and has picked them up; the 20 of the grid still lie there.
            Assert.Equal(5, p.GetBackpackLength());
            Assert.Equal(20, TestGame.Lying(1, Red).Count);
        }

        [Fact]
        public void Drag_SteersByDirection_SpeedByLength()
        {
            PlayerControl p = Race();
            Vector3 at = p.transform.position;
            Vector3 Moved() { Vector3 d = p.transform.position - at; at = p.transform.position; return d; }

            // Ten frames of 1/30 s at 4.5 units/s times (length / 150 + 0.2), at most 1.
            TestGame.Command("drag 0 60 10");
            Near(new Vector3(0, 0, 0.9f), Moved());
            TestGame.Command("drag 0 150 10");
            Near(new Vector3(0, 0, 1.5f), Moved());
            TestGame.Command("drag 0 400 10");
            Near(new Vector3(0, 0, 1.5f), Moved());

            TestGame.Command("drag 150 0 10");
            Near(new Vector3(1.5f, 0, 0), Moved());
            Assert.Equal(90f, p.transform.eulerAngles.y, 2);

            // Released, the figure stands still.
            TestGame.Frames(5);
            Near(Vector3.zero, Moved());
        }

        [Fact]
        public void Bricks_OwnAndGreyArePicked_OtherColoursAreNot()
        {
            PlayerControl p = Race();
            Brick red = TestGame.Lying(1, Red)[0];
            Vector3 spot = red.transform.position;
            int spots = Spots(1);
            p.transform.position = spot;
            TestGame.Frames(1);
            Assert.Equal(1, p.GetBackpackLength());
            Assert.Same(p.transform.Find("backpack"), red.transform.parent);
            Assert.Equal(spots + 1, Spots(1));

            // Another colour's brick under the player stays on the platform.
            Brick brick = TestGame.Lying(1, Other())[0];
            brick.transform.position = spot;
            TestGame.Frames(1);
            Assert.Equal(1, p.GetBackpackLength());
            Assert.Equal("brickPlan_1_1", brick.transform.parent.name);

            // Thrown off (as in a knock-back) it lands grey; grey is anyone's, and takes the player's colour.
            brick.ThrowBrick(0);
            for (int i = 0; i < 60 && brick.isFly; i++) TestGame.Frames(1);
            Assert.Equal(0, brick.colorID);
            brick.transform.position = spot;
            TestGame.Frames(1);
            Assert.Equal(2, p.GetBackpackLength());
            Assert.Equal(Red, brick.colorID);
            Assert.Equal("red (Instance)", brick.transform.GetChild(0).GetComponent<MeshRenderer>().material.name);
            Assert.Equal(spots + 1, Spots(1));
        }

        [Fact]
        public void Stairs_WalkingUpABridgeLaysThem_SpendingBricks_PlatformRefills()
        {
            PlayerControl p = Race();
            TestGame.Give(p, 2);
            Assert.Equal(18, TestGame.Lying(1, Red).Count);
            p.transform.position = new Vector3(0, 0, 7);
            TestGame.Command("drag 0 150 40");

            Assert.Equal(0, p.GetBackpackLength());
            for (int n = 1; n <= 2; n++)
            {
                Assert.True(Stair(1, n).enabled);
                Assert.Equal("red (Instance)", Stair(1, n).material.name);
            }
            Assert.False(Stair(1, 3).enabled);
            Assert.Equal(20, TestGame.Lying(1, Red).Count);
            Assert.InRange(p.transform.position.z, 9f, 10f);
        }

        [Fact]
        public void Stairs_OwnColourIsFree_OthersRepainted_NoBricksBlocksForwardUntilTurningBack()
        {
            PlayerControl p = Race();
            TestGame.Give(p, 1);
            Lay(1, 1, Red);
            Lay(1, 2, Other());
            p.transform.position = new Vector3(0, 0, 7);
            TestGame.Command("drag 0 150 40");
            Assert.Equal(0, p.GetBackpackLength());
            Assert.Equal("red (Instance)", Stair(1, 1).material.name);
            Assert.Equal("red (Instance)", Stair(1, 2).material.name);
            Assert.False(Stair(1, 3).enabled);

            // Blocked at stair 3: forward does nothing, sideways moves, backwards frees.
            Vector3 at = p.transform.position;
            Assert.InRange(at.z, 9f, 10f);
            TestGame.Command("drag 0 150 10");
            Near(at, p.transform.position);
            TestGame.Command("drag 150 0 3");
            Near(at + new Vector3(0.35f, 0, 0), p.transform.position);
            TestGame.Command("drag 0 -150 10");
            Assert.True(p.transform.position.z < at.z - 1f);
        }

        [Fact]
        public void Bridges_DoorsLeadOn_FinishRanksOnThePodium_WinPageAfterFourSeconds()
        {
            PlayerControl p = Race();
            for (int n = 1; n <= 8; n++) Lay(1, n, Red);
            p.transform.position = new Vector3(0, 0, 7);
            TestGame.WalkUntil(() => p.transform.position.z > 17.5f);
            // Through the up door onto platform 2: its bricks come for the player, platform 1's go.
            Assert.Equal(15, TestGame.Lying(2, Red).Count);
            Assert.Empty(TestGame.Lying(1, Red));

            for (int n = 1; n <= 8; n++) { Lay(2, n, Red); Lay(3, n, Red); }
            p.transform.position = new Vector3(0, 0, 31);
            TestGame.WalkUntil(() => p.transform.position.z > 41.5f);
            Assert.Equal(10, TestGame.Lying(3, Red).Count);

            // Ranking by distance to the finisher, over the figures still racing.
            List<Transform> bots = TestGame.Figures();
            bots.Remove(p.transform);
            bots[0].position = new Vector3(3, 0, 50);
            bots[1].position = new Vector3(-3, 0, 30);
            bots[2].position = new Vector3(-3, 0, 55);
            bots[2].GetComponent<HumanComponent>().SetIsOver(true);
            Vector3 last = bots[3].position;
            p.transform.position = new Vector3(0, 0, 55);
            TestGame.WalkUntil(() => p.isOver);

            Near(new Vector3(0, 4.17f, 73), p.transform.position);
            Near(new Vector3(-2.5f, 2.97f, 72), bots[0].position);
            Near(new Vector3(2.5f, 2.4f, 72), bots[1].position);
            Near(new Vector3(-3, 0, 55), bots[2].position);
            Near(last, bots[3].position);
            Assert.True(bots[3].GetComponent<HumanComponent>().GetIsOver());

            TestGame.Frames(115);
            Assert.False(TestGame.Shown("winPage"));
            TestGame.Frames(10);
            Assert.True(TestGame.Shown("winPage"));
            Assert.Equal("100", TestGame.TextOf("winPage/reward"));
            Assert.Equal("0", TestGame.TextOf("winPage/gold"));
            Assert.Contains("FinishLevel 1", Umeng.GA.Calls);
        }

        [Fact]
        public void Catapult_OnLevelTwo_ThrowsThePlayerOntoPlatformThree()
        {
            TestGame.LaunchWith(d => d.curLevel = 1);
            TestGame.Command("click StartClick");
            PlayerControl p = Player(false);
            Assert.Equal("game002(Clone)", TestGame.Level.gameObject.name);

            for (int n = 1; n <= 8; n++) Lay(1, n, Red);
            p.transform.position = new Vector3(0, 0, 7);
            TestGame.WalkUntil(() => p.transform.position.z > 17.5f);
            p.transform.position = new Vector3(0, 0, 28);
            TestGame.Command("drag 0 150 10");
            Assert.True(p.transform.position.y > 1f);

            TestGame.Frames(90);
            Assert.InRange(p.transform.position.z, 40f, 56f);
            Assert.Equal(0f, p.transform.position.y, 2);
            Assert.False(p.isOver);
            // Landed on platform 3, it is the player's platform: its bricks (some picked on the way).
            Assert.Equal(10, TestGame.Lying(3, Red).Count + p.GetBackpackLength());
        }

        [Fact]
        public void Bridge_SteeredSideways_BlockedOrNot_TheRailsHoldTheFigure()
        {
            PlayerControl p = Race();
            for (int n = 1; n <= 3; n++) Lay(1, n, Red);
            p.transform.position = new Vector3(0, 0, 7);

            // On the laid stairs, steered right: the right rail (x = 0.75) holds it.
            TestGame.Command("drag 0 150 15");
            float z = p.transform.position.z;
            TestGame.Command("drag 200 0 30");
            Near(new Vector3(0.45f, 0, z), p.transform.position);

            // Blocked at stair 4 (no bricks), then steered left: the left rail holds it.
            TestGame.Command("drag 0 150 30");
            Assert.True(p.isNotZ);
            z = p.transform.position.z;
            TestGame.Command("drag -150 0 20");
            TestGame.Frames(30);
            Near(new Vector3(-0.45f, 0, z), p.transform.position);
            Assert.False(p.isOver);
        }

        [Fact]
        public void FallingOffAPlatform_ShowsTheLosePageAtOnce()
        {
            // Level 3 hides the walls: the player walks off platform 1's edge between two bridges.
            TestGame.LaunchWith(d => d.curLevel = 2);
            Umeng.GA.Calls.Clear();
            TestGame.Command("click StartClick");
            PlayerControl p = Player(false);
            p.transform.position = new Vector3(-4.5f, 0, 6);
            TestGame.Command("drag 0 150 20");
            Assert.True(p.transform.position.z > 8.3f);
            for (int i = 0; i < 60 && p.transform.position.y >= -2f; i++) TestGame.Frames(1);
            Assert.False(TestGame.Shown("losePage"));
            TestGame.Frames(1);
            Assert.True(TestGame.Shown("losePage"));
            Assert.False(TestGame.Shown("winPage"));
            Assert.Contains("FailLevel 3", Umeng.GA.Calls);
            Assert.All(TestGame.Figures(), f => Assert.True(f.GetComponent<HumanComponent>().GetIsOver()));
        }

        [Fact]
        public void Camera_Follows_PullsBackPast30Bricks_Shakes_PansToTheFinish()
        {
            PlayerControl p = Race();
            Transform cam = Rig.GetChild(0);
            p.transform.position = new Vector3(0, 0, -9);
            TestGame.Command("drag 0 -150 5");
            Near(p.transform.position, Rig.position);

            BrickPlan plan = TestGame.Plan(1).GetComponent<BrickPlan>();
            for (int i = 0; i < 6; i++) plan.StartBuff(p.transform.position, Red);
            TestGame.Frames(30);
            Assert.Equal(30, p.GetBackpackLength());
            Near(new Vector3(0, 10, -12), cam.localPosition);
            plan.StartBuff(p.transform.position, Red);
            TestGame.Frames(30);
            Near(new Vector3(0, 10, -13), cam.localPosition);

            // A knock shakes the camera right, then left, and it settles back in the middle.
            Rig.GetComponent<CameraControl>().Shake();
            float max = 0, min = 0;
            for (int i = 0; i < 15; i++)
            {
                TestGame.Frames(1);
                max = Math.Max(max, cam.localPosition.x);
                min = Math.Min(min, cam.localPosition.x);
            }
            Assert.InRange(max, 1f, 2f);
            Assert.InRange(min, -2f, -1f);
            Near(new Vector3(0, 10, -13), cam.localPosition);

            // At the finish the rig pans to platform 4 and the camera comes back in.
            TestGame.Level.GameOver(p.transform.position, true);
            TestGame.Frames(40);
            Near(GameObject.Find("plan_04").transform.position, Rig.position);
            Near(new Vector3(0, 10, -12), cam.localPosition);
        }
    }
}
