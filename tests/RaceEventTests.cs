using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// What happens on the track: figures colliding, the props, and the bots' race.
    /// </summary>
    public class RaceEventTests
    {
        /// <summary>
        /// Puts the bot at (x, 0, -10), behind the brick grid, and the player touching it 0.3 to its
        /// right; runs two frames.
        /// </summary>
        static void Meet(PlayerControl player, AIControl bot, float x)
        {
            bot.transform.position = new Vector3(x, 0, -10);
            player.transform.position = new Vector3(x + 0.3f, 0, -10);
            TestGame.Frames(2);
        }

        /// <summary>The props of a kind (by tag) lying on platform k.</summary>
        static List<GameObject> Props(int k, string tag)
        {
            List<GameObject> list = new List<GameObject>();
            Transform plan = TestGame.Plan(k);
            for (int i = 0; i < plan.childCount; i++)
            {
                if (plan.GetChild(i).CompareTag(tag)) list.Add(plan.GetChild(i).gameObject);
            }
            return list;
        }

        static List<Brick> Carried(HumanComponent figure)
        {
            List<Brick> list = new List<Brick>();
            Transform backpack = figure.GetMyTransform().Find("backpack");
            for (int i = 0; i < backpack.childCount; i++) list.Add(backpack.GetChild(i).GetComponent<Brick>());
            return list;
        }

        [Fact]
        public void Collision_LighterCarrierFliesBackDropsGreyBricks_ShakeVibrationSound()
        {
            TestGame.Launch(3);
            TestGame.Command("click StartClick");
            PlayerControl player = TestGame.Player;
            AIControl bot = TestGame.Bots()[0];
            TestGame.Give(player, 2);
            TestGame.Give(bot, 4);
            Assert.Equal(2, player.GetBackpackLength());
            Assert.Equal(4, bot.GetBackpackLength());
            List<Brick> dropped = Carried(player);
            Transform cam = Object.FindObjectOfType<CameraControl>().transform.GetChild(0);
            AudioSource sound = player.GetComponent<AudioSource>();
            int vibrations = Handheld.VibrateCount;

            // The player (2 bricks) meets a bot carrying 4: it flies up and away, its bricks drop
            // and turn grey, the camera shakes, the phone vibrates, the hit sounds.
            Meet(player, bot, 0);
            Assert.Equal(0, player.GetBackpackLength());
            Assert.Equal(4, bot.GetBackpackLength());
            Assert.All(dropped, b => Assert.Equal(0, b.colorID));
            Assert.NotEqual(0f, cam.localPosition.x);
            Assert.Equal(vibrations + 1, Handheld.VibrateCount);
            Assert.Equal(1, sound.PlayCount);
            TestGame.Frames(10);
            Assert.True(player.transform.position.y > 1f);
            Assert.True(player.transform.position.x > 1.5f);

            // Once landed, a grey brick is anyone's: the bot takes it and it turns the bot's colour.
            TestGame.Frames(50);
            Brick grey = dropped.Find(b => b != null && b.transform.parent == TestGame.Plan(1));
            bot.transform.position = grey.transform.position;
            TestGame.Frames(1);
            Assert.Equal(5, bot.GetBackpackLength());
            Assert.Equal(bot.colorID, grey.colorID);
        }

        [Fact]
        public void Collision_Rules_EqualStacksNobody_HeavierStays_SettingsOffNoVibrationNoSound()
        {
            TestGame.Launch(3);
            TestGame.Command("click ShowSetting");
            TestGame.Command("click SettingClick 0");
            TestGame.Command("click SettingClick 1");
            TestGame.Command("click SettingBack");
            TestGame.Command("click StartClick");
            PlayerControl player = TestGame.Player;
            List<AIControl> bots = TestGame.Bots();
            Transform cam = Object.FindObjectOfType<CameraControl>().transform.GetChild(0);
            int vibrations = Handheld.VibrateCount;
            TestGame.Give(player, 2);
            TestGame.Give(bots[0], 2);
            TestGame.Give(bots[1], 1);
            TestGame.Give(bots[2], 4);

            // Equal stacks: nobody is knocked back.
            Meet(player, bots[0], -6);
            Assert.Equal(new[] { 2, 2 }, new[] { player.GetBackpackLength(), bots[0].GetBackpackLength() });
            Assert.Equal(0f, cam.localPosition.x);

            // The player carries more: the bot flies back and drops its brick, the player keeps
            // its own.
            Brick botBrick = Carried(bots[1])[0];
            Meet(player, bots[1], -2);
            Assert.Equal(new[] { 2, 0 }, new[] { player.GetBackpackLength(), bots[1].GetBackpackLength() });
            Assert.Equal(0, botBrick.colorID);

            // The player carries fewer: knocked back and shaken, but with vibration and sound off
            // neither happens.
            Meet(player, bots[2], 4);
            Assert.Equal(new[] { 0, 4 }, new[] { player.GetBackpackLength(), bots[2].GetBackpackLength() });
            Assert.NotEqual(0f, cam.localPosition.x);
            Assert.Equal(vibrations, Handheld.VibrateCount);
            Assert.Equal(0, player.GetComponent<AudioSource>().PlayCount);
            Assert.Equal(0, bots[1].GetComponent<AudioSource>().PlayCount);
        }

        [Fact]
        public void KnockBack_AgainAsItComesDown_LandsShrunk_StandsOnThePlatformAgain()
        {
            TestGame.Launch(3);
            TestGame.Command("click StartClick");
            PlayerControl player = TestGame.Player;
            List<AIControl> bots = TestGame.Bots();
            foreach (AIControl bot in bots) bot.enabled = false;
            TestGame.Give(bots[0], 1);
            TestGame.Give(bots[1], 1);
            CapsuleCollider capsule = player.GetComponent<CapsuleCollider>();

            // Coming down from a knock-back it meets another bot: a short hop that lands while it
            // still flies, so its capsule shrinks to 0.5 and its feet sink 0.55 under the top.
            Meet(player, bots[0], -4);
            TestGame.Frames(30);
            for (int i = 0; i < 30 && player.transform.position.y > 0.4f; i++) TestGame.Frames(1);
            bots[1].transform.position = player.transform.position - new Vector3(0.3f, 0, 0);
            TestGame.Frames(20);
            Assert.Equal(0.5f, capsule.height);
            Assert.Equal(-0.55f, player.transform.position.y, 2);

            // The flight over, the capsule grows back and the figure stands on the platform again.
            TestGame.Frames(30);
            Assert.Equal(1.6f, capsule.height);
            Assert.Equal(0f, player.transform.position.y, 3);
            TestGame.Frames(30);
            Assert.Equal(0f, player.transform.position.y, 3);
            Assert.False(player.isOver);
        }

        [Fact]
        public void KnockBack_TowardsABorderOrAWallBetweenBridges_LeavesTheFigureOnThePlatform()
        {
            TestGame.Launch(3);
            TestGame.Command("click StartClick");
            PlayerControl player = TestGame.Player;
            AIControl bot = TestGame.Bots()[0];
            bot.enabled = false;
            TestGame.Give(bot, 1);

            // Knocked towards the right border (x = 10) from 3 units off: it stops against it.
            Meet(player, bot, 6.7f);
            TestGame.Frames(60);
            Assert.True((new Vector3(9.7f, 0, -10) - player.transform.position).magnitude < 0.01f, "got " + player.transform.position);

            // Towards the wall between two bridges (z = 8): it drops back onto the platform.
            bot.transform.position = new Vector3(-4.5f, 0, 5.5f);
            player.transform.position = new Vector3(-4.5f, 0, 5.8f);
            TestGame.Frames(60);
            Assert.True((new Vector3(-4.5f, 0, 7.7f) - player.transform.position).magnitude < 0.01f, "got " + player.transform.position);
            Assert.False(player.isOver);
            Assert.False(TestGame.Shown("losePage"));
        }

        [Fact]
        public void Props_FixedAtLevelStart_TimedOnTheirTimerUpToTheLimit()
        {
            // Level 1: a short belt on platform 1, a long belt and bananas (every 5 s, at most 2) on
            // platform 2 (propData.json).
            TestGame.Launch(3);
            GameObject beltShort = Props(1, "ShortUp")[0];
            GameObject beltLong = Props(2, "LongUp")[0];
            Assert.Equal(new Vector3(8.5f, 0, -2), beltShort.transform.position);
            Assert.Equal(new Vector3(-6.5f, 0, 24), beltLong.transform.position);
            Assert.NotNull(beltShort.GetComponent<PropControl>());
            Assert.NotNull(beltLong.GetComponent<PropControl>());

            // No brick spot lies under a belt, so a bot going for a brick is not thrown on the way.
            FieldInfo pool = typeof(BrickPlan).GetField("posArr", BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (GameObject belt in new[] { beltShort, beltLong })
            {
                Vector3 size = belt.GetComponent<BoxCollider>().size;
                Assert.DoesNotContain((List<Vector3>)pool.GetValue(belt.transform.parent.GetComponent<BrickPlan>()), spot =>
                    Mathf.Abs(spot.x - belt.transform.position.x) < size.x / 2 + 0.25f &&
                    Mathf.Abs(spot.z - belt.transform.position.z) < size.z / 2 + 0.15f);
            }

            // The bananas' timer starts when the first figure arrives on platform 2.
            TestGame.Command("click StartClick");
            // The bots stand still, so none takes a banana.
            foreach (AIControl bot in TestGame.Bots()) bot.enabled = false;
            PlayerControl player = TestGame.Player;
            TestGame.Give(player, 9);
            TestGame.Frames(160);
            Assert.Empty(Props(2, "Banana"));
            // Up the middle lane (bricks, bridge, door) until its bricks appear on platform 2: arrived.
            TestGame.WalkUntil(() => TestGame.Lying(2, player.colorID).Count > 0);
            TestGame.Frames(143);
            Assert.Empty(Props(2, "Banana"));
            TestGame.Frames(15);
            Assert.Single(Props(2, "Banana"));
            TestGame.Frames(150);
            Assert.Equal(2, Props(2, "Banana").Count);
            TestGame.Frames(300);
            Assert.Equal(2, Props(2, "Banana").Count);
        }

        [Fact]
        public void Banana_SlipDropsHalfTheBricks_SlidesForward_ThenMakesRoomForANewOne()
        {
            TestGame.Launch(3);
            TestGame.Command("click StartClick");
            PlayerControl player = TestGame.Player;
            TestGame.Give(player, 9);
            TestGame.WalkUntil(() => TestGame.Lying(2, player.colorID).Count > 0);
            TestGame.Frames(340);
            List<GameObject> bananas = Props(2, "Banana");
            Assert.Equal(2, bananas.Count);
            TestGame.Give(player, 5 - player.GetBackpackLength(), 2);
            Assert.Equal(5, player.GetBackpackLength());

            // Facing the platform's middle, the player steps on a banana: a slide of 10 units/s
            // that ends below 7 (about 4 units on), dropping half of the 5 bricks (3, grey).
            GameObject banana = bananas[0];
            float dir = banana.transform.position.z > 24 ? -1 : 1;
            List<Brick> carried = Carried(player);
            player.transform.eulerAngles = new Vector3(0, dir > 0 ? 0 : 180, 0);
            player.transform.position = banana.transform.position;
            float z = player.transform.position.z;
            TestGame.Frames(30);
            Assert.Equal(2, player.GetBackpackLength());
            Assert.All(carried.GetRange(2, 3), b => Assert.Equal(0, b.colorID));
            Assert.InRange((player.transform.position.z - z) * dir, 3.5f, 5f);
            Assert.Equal(1, banana.GetComponent<AudioSource>().PlayCount);
            Assert.True(banana == null);

            // Below the limit again, the timer brings a new banana within 5 s.
            TestGame.Frames(155);
            Assert.Contains(Props(2, "Banana"), b => !bananas.Contains(b));

            // Blown up by a bomb while slipping on it, once it lies: the slip ends, and the banana
            // leaves the platform's count, so the timer brings bananas up to the limit again.
            GameObject next = Props(2, "Banana").Find(b => !bananas.Contains(b));
            for (int i = 0; i < 90 && !next.GetComponent<BoxCollider>().isTrigger; i++) TestGame.Frames(1);
            player.transform.position = next.transform.position;
            TestGame.Frames(1);
            Animator anim = player.transform.Find("model").GetChild(0).GetComponent<Animator>();
            Assert.True(anim.GetBool("isSlip"));
            Vector3 inward = (TestGame.Plan(2).position - player.transform.position).normalized;
            player.BlowUp(player.transform.position - inward);
            Assert.False(anim.GetBool("isSlip"));
            // Landed, it goes back to platform 1, out of the way.
            TestGame.Frames(40);
            player.transform.position = new Vector3(0, 0, -10);
            for (int i = 0; i < 300 && Props(2, "Banana").Count < 2; i++) TestGame.Frames(1);
            Assert.Equal(2, Props(2, "Banana").Count);
        }

        [Fact]
        public void Belts_ShortLaunchesTheFigure_LongCarriesItWhileOnIt()
        {
            TestGame.Launch(3);
            TestGame.Command("click StartClick");
            PlayerControl player = TestGame.Player;

            // The short belt (at z = -2, facing +Z) throws the idle player forward at 8 units/s;
            // it slides to a stop about 5 units on.
            player.transform.position = new Vector3(8.5f, 0, -2);
            TestGame.Frames(5);
            Assert.InRange(player.transform.position.z, -1.2f, 0f);
            TestGame.Frames(40);
            float stop = player.transform.position.z;
            Assert.InRange(stop, 2.5f, 4f);
            TestGame.Frames(10);
            Assert.Equal(stop, player.transform.position.z);
            Assert.Equal(8.5f, player.transform.position.x, 3);

            // The long belt (z 21 to 27) carries the idle player at 2.5 units/s until it is off.
            player.transform.position = new Vector3(-6.5f, 0, 21.4f);
            TestGame.Frames(30);
            Assert.InRange(player.transform.position.z, 23.7f, 24.1f);
            TestGame.Frames(90);
            stop = player.transform.position.z;
            Assert.InRange(stop, 27.3f, 27.5f);
            TestGame.Frames(10);
            Assert.Equal(stop, player.transform.position.z);
        }

        [Fact]
        public void Bomb_TouchArmsIt_ThreeSecondsLaterBlowsUpFiguresInRange_PushesBodies_IsRemoved()
        {
            // Level 3 has a bomb every 6 s (at most 1) on platform 3, and short belts at x = +-6.5.
            TestGame.LaunchWith(d => d.curLevel = 2, 3);
            TestGame.Command("click StartClick");
            PlayerControl player = TestGame.Player;
            AIControl bot = TestGame.Bots()[0];
            TestGame.Give(player, 18);
            TestGame.Give(bot, 2);
            TestGame.WalkUntil(() => TestGame.Lying(3, player.colorID).Count > 0);
            for (int i = 0; i < 200 && Props(3, "Bomb").Count == 0; i++) TestGame.Frames(1);
            TestGame.Frames(40);
            GameObject bomb = Props(3, "Bomb")[0];
            GameObject range = bomb.transform.Find("range").gameObject;
            TestGame.Give(player, 3, 3);
            // Outward: towards the platform's side nearer the bomb, where a belt lies.
            Vector3 outward = new Vector3(bomb.transform.position.x < 0 ? -1 : 1, 0, 0);

            // Untouched, it waits however long a figure stands beside it.
            player.transform.position = bomb.transform.position - outward;
            TestGame.Frames(120);
            Assert.False(range.activeSelf);

            // A touch from outside arms it and pushes it inwards; 3 s later it goes off.
            player.transform.position = bomb.transform.position + outward * 0.5f;
            TestGame.Frames(1);
            Assert.True(range.activeSelf);
            TestGame.Frames(60);
            player.transform.position = bomb.transform.position + outward;
            TestGame.Frames(27);
            bot.transform.position = bomb.transform.position - outward * 2.8f;
            int bricks = player.GetBackpackLength();
            List<Brick> botCarried = Carried(bot);
            int vibrations = Handheld.VibrateCount;
            List<Brick> carried = Carried(player);
            for (int i = 0; i < 6 && player.GetBackpackLength() == bricks; i++) TestGame.Frames(1);

            // In range: blown up, the bricks dropped grey, the phone vibrates.
            Assert.Equal(0, player.GetBackpackLength());
            Assert.All(carried, b => Assert.Equal(0, b.colorID));
            Assert.Equal(vibrations + 1, Handheld.VibrateCount);
            Assert.Equal(1, bomb.GetComponent<AudioSource>().PlayCount);
            // Out of range but within the blast: pushed away, bricks kept.
            Assert.All(botCarried, b => Assert.Equal(bot.transform.Find("backpack"), b.transform.parent));
            Assert.True(Vector3.Dot(bot.GetComponent<Rigidbody>().velocity, -outward) > 2f);
            TestGame.Frames(10);
            Assert.True(player.transform.position.y > 1f);

            // The bomb stays a second for the blast, then is gone.
            Assert.True(bomb != null);
            TestGame.Frames(25);
            Assert.True(bomb == null);
            Assert.Empty(Props(3, "Bomb"));
        }

        [Fact]
        public void Bots_CollectTheirColour_LayStairs_RaceToTheFinish_ABotsWinIsTheLoss()
        {
            TestGame.Launch(3);
            TestGame.Command("click StartClick");
            Umeng.GA.Calls.Clear();
            PlayerControl player = TestGame.Player;
            List<AIControl> bots = TestGame.Bots();
            TestGame.Frames(150);
            foreach (AIControl bot in bots)
            {
                Assert.NotEmpty(Carried(bot));
                Assert.All(Carried(bot), b => Assert.Equal(bot.colorID, b.colorID));
            }

            // The race runs until a bot finishes. The stairs are in the bots' colours (at least the
            // winner's 3 bridges of 8); the player, idle, lays none.
            for (int i = 0; i < 3000 && !player.GetIsOver(); i++) TestGame.Frames(1);
            GameControl game = TestGame.Level;
            List<string> colours = bots.ConvertAll(b => game.GetManColor(b.colorID).name + " (Instance)");
            int laid = 0;
            foreach (GameObject stair in GameObject.FindGameObjectsWithTag("Stair"))
            {
                MeshRenderer mr = stair.GetComponent<MeshRenderer>();
                if (!mr.enabled) continue;
                laid++;
                Assert.Contains(mr.material.name, colours);
            }
            Assert.True(laid >= 24);

            // A bot reached the finish: it dances on the top step, and 4 s later the lose page shows.
            Vector3 top = GameObject.Find("plan_04").transform.position + new Vector3(0, 4.17f, 3);
            Assert.Contains(bots, b => b.transform.position == top);
            Assert.NotEqual(top, player.transform.position);
            TestGame.Frames(115);
            Assert.False(TestGame.Shown("losePage"));
            TestGame.Frames(10);
            Assert.True(TestGame.Shown("losePage"));
            Assert.False(TestGame.Shown("winPage"));
            Assert.Equal(new List<string> { "FailLevel 1" }, Umeng.GA.Calls);
        }

        [Fact]
        public void BotCrash_WithinThreeSecondsOfAKnock_HandsItsBricksToTheKnocker_LaterToNobody()
        {
            TestGame.Launch(3);
            TestGame.Command("click StartClick");
            PlayerControl player = TestGame.Player;
            List<AIControl> bots = TestGame.Bots();
            AIControl early = bots[0];
            AIControl late = bots[1];
            // The other two drop off the left edge at once, so that no bot knocks the late one.
            bots[2].transform.position = new Vector3(-12.5f, 0, -8);
            bots[3].transform.position = new Vector3(-12.5f, 0, -12);
            TestGame.Give(player, 2);

            // Knocked on open ground: it lands, and its knocker is forgotten 3 s after the flight.
            Meet(player, late, 4);
            float knocked = Time.time;
            Assert.True(late.transform.position.y > 0.1f);

            // Without the fixed belt the platform's first child is a brick: it changes owner too.
            Transform plan = TestGame.Plan(1);
            Object.DestroyImmediate(plan.GetChild(0).gameObject);
            plan.GetChild(0).GetComponent<Brick>().ChangeOwner(early.colorID);

            // Knocked at the platform's right edge, where the border holds it, then put past that
            // edge, it falls.
            early.transform.position = new Vector3(9.4f, 0, -10);
            player.transform.position = new Vector3(9f, 0, -10);
            TestGame.Frames(2);
            early.transform.position += new Vector3(3f, 0, 0);
            int mine = 0, theirs = 0;
            for (int i = 0; i < 90 && !early.GetIsOver(); i++)
            {
                mine = TestGame.Lying(1, player.colorID).Count;
                theirs = TestGame.Lying(1, early.colorID).Count;
                TestGame.Frames(1);
            }
            Assert.True(early.GetIsOver());
            Assert.Empty(TestGame.Lying(1, early.colorID));
            Assert.Equal(mine + theirs, TestGame.Lying(1, player.colorID).Count);
            Assert.True(theirs > 0);

            // Falling 4.5 s after the knock, its bricks go to nobody: they leave the platform.
            TestGame.Frames((int)((knocked + 4.5f - Time.time) * 30));
            late.transform.position = new Vector3(-12.5f, 0, -10);
            mine = TestGame.Lying(1, player.colorID).Count;
            for (int i = 0; i < 60 && !late.GetIsOver(); i++) TestGame.Frames(1);
            TestGame.Frames(1);
            Assert.True(late.GetIsOver());
            Assert.Empty(TestGame.Lying(1, late.colorID));
            Assert.Equal(mine, TestGame.Lying(1, player.colorID).Count);
            Assert.False(TestGame.Shown("losePage"));
        }

        [Fact]
        public void Bot_WithIsOnBridgeLeftByADoorDown_GoesUpOnlyFromItsBridgesFoot_FallingOffIsOut()
        {
            TestGame.Launch(3);
            TestGame.Command("click StartClick");
            List<AIControl> bots = TestGame.Bots();

            // Still collecting, with isOnBridge left set as brushing a DoorDown leaves it: off the
            // platform's side it is out all the same, and its bricks leave the platform.
            AIControl faller = bots[1];
            faller.isOnBridge = true;
            faller.transform.position = new Vector3(-12.5f, 0, -10);
            for (int i = 0; i < 60 && !faller.GetIsOver(); i++) TestGame.Frames(1);
            TestGame.Frames(1);
            Assert.True(faller.GetIsOver());
            Assert.Empty(TestGame.Lying(1, faller.colorID));

            // Another bot's last brick lies in the DoorDown of the bridge at x = 0, and the bridge at
            // x = -3 holds a stair of its colour, so that is the bridge it chooses there. The other
            // two stand behind the bricks, out of its way.
            AIControl bot = bots[0];
            bots[2].enabled = false;
            bots[3].enabled = false;
            TestGame.Give(bot, 3);
            List<Brick> lying = TestGame.Lying(1, bot.colorID);
            for (int i = 1; i < lying.Count; i++) Object.DestroyImmediate(lying[i].gameObject);
            lying[0].transform.position = new Vector3(0.9f, 0, 7.5f);
            MeshRenderer stair = TestGame.Plan(1).parent.Find("bridge/point_2/stair/stair_1").GetComponent<MeshRenderer>();
            stair.enabled = true;
            stair.material = TestGame.Level.GetManColor(bot.colorID);
            for (int i = 0; i < 300 && !bot.isOnBridge; i++) TestGame.Frames(1);
            Assert.Empty(TestGame.Lying(1, bot.colorID));
            Assert.True(bot.isOnBridge);

            // It walks along the platform to that bridge's foot, then up its stairs.
            for (int i = 0; i < 300 && bot.transform.position.z < 10.5f; i++)
            {
                TestGame.Frames(1);
                Vector3 p = bot.transform.position;
                Assert.True(Mathf.Abs(p.x + 3) < 0.75f || p.z < 8, "left the platform beside its bridge at " + p);
            }
            Assert.InRange(bot.transform.position.z, 10.5f, 11f);
            Assert.False(bot.GetIsOver());

            // With every brick and prop gone from the platform, a bot asking for a brick there is
            // sent to where it stands.
            Transform plan = TestGame.Plan(1);
            for (int i = plan.childCount - 1; i >= 0; i--) Object.DestroyImmediate(plan.GetChild(i).gameObject);
            Vector3 at = bots[2].transform.position;
            Assert.Equal(at, plan.GetComponent<BrickPlan>().GetNearBrick(bots[2].colorID, at));
        }
    }
}
