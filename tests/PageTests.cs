/*
 * Drives the game's pages through TestGame's commands and frames and checks them by what the
 * canvas shows, the texts and sprites on it, the figures in the race, the Calls lists and the
 * stored data read back after TestGame.Restart. The helpers at the top are shared steps: a race
 * won or lost, frames run until the start page returns while counting coins, and a command
 * followed by a few frames. Each test starts from TestGame.Launch or LaunchWith, and several tests
 * chain Restart calls to prove a value outlived the restart. Frame counts stand for time: the
 * settings test's own figures give about 1/30 s per frame.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The pages around the race (win, lose, shop, settings, name) through the host's clicks, and
    /// what the game keeps over a restart.
    /// </summary>
    public class PageTests
    {
        private static string SpriteOf(string path)
        {
            // Throws if the path is missing or its Image has no sprite, so a wrong path fails the
            // test at once.
            return TestGame.Canvas.Find(path).GetComponent<Image>().sprite.name;
        }

        /// <summary>A race won as the player's finish does it, then the delay until the win page.</summary>
        private static void WinRace()
        {
            TestGame.Command("click StartClick");
            // Calls GameOver directly with the player's own position and true, the way the
            // player's finish does, instead of walking the whole track.
            TestGame.Level.GameOver(TestGame.Player.transform.position, true);
            // 122 frames is just over 4 s at 1/30 s per frame, enough for the win page to show, as
            // the callers assert right after.
            TestGame.Frames(122);
        }

        /// <summary>A race lost by falling off the platform.</summary>
        private static void LoseRace()
        {
            TestGame.Command("click StartClick");
            // y = -3 puts the player below the platform; one frame is enough for the lose page, as
            // every caller asserts.
            TestGame.Player.transform.position = new Vector3(30, -3, 0);
            TestGame.Frames(1);
        }

        /// <summary>Runs frames until the start page is back; the coins seen on the way.</summary>
        private static int CoinsUntilStartPage()
        {
            // A set, because one coin image stays on the canvas over many frames and must be
            // counted once: a list would count 3 coins many times over.
            HashSet<GameObject> coins = new HashSet<GameObject>();
            Transform canvas = TestGame.Canvas;
            // The 150-frame cap stops the loop if the start page never comes back. Shown is
            // checked before each frame, so a start page already showing gives 0 coins and runs no
            // frame.
            for (int f = 0; f < 150 && !TestGame.Shown("startPage"); f++)
            {
                TestGame.Frames(1);
                for (int i = 0; i < canvas.childCount; i++)
                {
                    // Only the canvas's direct children are scanned, and a coin is any child whose
                    // name begins with goldImg.
                    if (canvas.GetChild(i).name.StartsWith("goldImg"))
                        coins.Add(canvas.GetChild(i).gameObject);
                }
            }
            return coins.Count;
        }

        private static void Watch(string line)
        {
            TestGame.Command(line);
            // The five frames let effects that land after the command's own frame show before the
            // caller asserts. The video commands LoseAd and AdBuy are sent through here.
            TestGame.Frames(5);
        }

        [Fact]
        public void WinPage_Collect_ThreeCoins_ThenNextLevel_AndFinishEventNamesTheLevelWon()
        {
            TestGame.Launch();
            // Both Calls lists are emptied after the launch, so the equality checks below see only
            // this race's entries.
            Umeng.GA.Calls.Clear();
            Umeng.Analytics.Calls.Clear();
            WinRace();
            Assert.True(TestGame.Shown("winPage"));
            Assert.Equal("100", TestGame.TextOf("winPage/reward"));
            Assert.Equal("0", TestGame.TextOf("winPage/gold"));
            // The level StartLevel sent is the level FinishLevel names, not the next one.
            Assert.Equal(new[] { "StartLevel 1", "FinishLevel 1" }, Umeng.GA.Calls);

            GameControl old = TestGame.Level;
            // Taps during the coin animation are ignored: no second animation, no video.
            TestGame.Command("click WinBack");
            TestGame.Frames(4);
            TestGame.Command("click WinBack");
            TestGame.Command("click WinAd");
            Assert.Equal(3, CoinsUntilStartPage());
            Assert.False(TestGame.Shown("winPage"));
            // The win page's reward of 100 went onto the gold of 0 it showed, and the level moved
            // from 1 to 2.
            Assert.Equal("100", TestGame.TextOf("startPage/gold"));
            Assert.Equal("2", TestGame.TextOf("startPage/level"));
            Assert.DoesNotContain("Event 5xGold0", Umeng.Analytics.Calls);
            // The old level object was destroyed and game002 replaced it. Figures is empty because
            // the rebuilt level has not started racing.
            Assert.True(old == null);
            Assert.Equal("game002(Clone)", TestGame.Level.gameObject.name);
            Assert.Empty(TestGame.Figures());
        }

        [Fact]
        public void WinPage_FiveTimesByVideo_SevenCoins()
        {
            TestGame.Launch();
            WinRace();
            Umeng.Analytics.Calls.Clear();
            TestGame.Command("click WinAd");
            // Five times the reward: 5 × 100 = 500 gold, shown with 7 coins instead of 3. The
            // Calls list holds the two 5xGold entries, 0 and 1.
            Assert.Equal(7, CoinsUntilStartPage());
            Assert.Equal("500", TestGame.TextOf("startPage/gold"));
            Assert.Equal("2", TestGame.TextOf("startPage/level"));
            Assert.Equal(new[] { "Event 5xGold0", "Event 5xGold1" }, Umeng.Analytics.Calls);
            Assert.Equal("game002(Clone)", TestGame.Level.gameObject.name);
        }

        [Fact]
        public void LosePage_Retry_SameLevel_SceneRebuilt()
        {
            TestGame.Launch();
            LoseRace();
            Assert.True(TestGame.Shown("losePage"));
            GameControl old = TestGame.Level;

            // LoseBack keeps level 1 but still destroys and rebuilds game001. The later StartClick
            // giving 5 figures shows that the rebuilt level races.
            TestGame.Command("click LoseBack");
            Assert.False(TestGame.Shown("losePage"));
            Assert.True(TestGame.Shown("startPage"));
            Assert.Equal("1", TestGame.TextOf("startPage/level"));
            Assert.True(old == null);
            Assert.Equal("game001(Clone)", TestGame.Level.gameObject.name);
            Assert.Empty(TestGame.Figures());

            // The rebuilt level races again.
            TestGame.Command("click StartClick");
            Assert.Equal(5, TestGame.Figures().Count);
        }

        [Fact]
        public void LosePage_SkipByVideo_NextLevel_NoReward()
        {
            TestGame.Launch();
            LoseRace();
            Umeng.Analytics.Calls.Clear();
            // LoseAd moves on to level 2 with gold still 0: a skipped level pays nothing, and the
            // Calls list holds SkipLv0 and SkipLv1.
            Watch("click LoseAd");
            Assert.False(TestGame.Shown("losePage"));
            Assert.True(TestGame.Shown("startPage"));
            Assert.Equal("2", TestGame.TextOf("startPage/level"));
            Assert.Equal("0", TestGame.TextOf("startPage/gold"));
            Assert.Equal(new[] { "Event SkipLv0", "Event SkipLv1" }, Umeng.Analytics.Calls);
            Assert.Equal("game002(Clone)", TestGame.Level.gameObject.name);
        }

        [Fact]
        public void Click_DuringTheRace_ReachesNoPageButton_NoFrameRuns()
        {
            UIControl ui = TestGame.Launch();
            TestGame.Command("click StartClick");
            GameControl level = TestGame.Level;
            float time = Time.time;
            StringWriter output = new StringWriter();
            // Sent through Host.Program.Command with a StringWriter, so the refusals can be read
            // back as text while the race is running.
            Host.Program.Command("click StartClick", output);
            Host.Program.Command("click WinAd", output);
            Host.Program.Command("name Bob", output);
            // \r is removed so the expected text matches whether lines end in \n or \r\n.
            Assert.Equal("nothing on screen has that button: StartClick\nnothing on screen has that button: WinAd\n"
                + "nothing on screen has the name field\n", output.ToString().Replace("\r", ""));
            // An unchanged Time.time shows that a refused command ran no frame. The 30 frames
            // after it show the race still running, with no gold, no name and the same level.
            Assert.Equal(time, Time.time);
            TestGame.Frames(30);
            Assert.Equal(0, ui.GetGold());
            Assert.Equal("", ui.GetName());
            Assert.True(level == TestGame.Level);
            Assert.Equal(5, TestGame.Figures().Count);
            Assert.False(TestGame.Shown("startPage") || TestGame.Shown("winPage"));
        }

        [Fact]
        public void Shop_OpenTabsAndBack()
        {
            // 700 gold is set in the saved data before launch, so the shop's gold text can be
            // checked.
            TestGame.LaunchWith(d => d.gold = 700);
            TestGame.Command("click ShowShop");
            Assert.True(TestGame.Shown("shopPage"));
            Assert.False(TestGame.Shown("startPage"));
            Assert.Equal("700", TestGame.TextOf("shopPage/gold"));
            // The shop opens on the colours tab.
            Assert.True(TestGame.Shown("shopPage/colors"));
            Assert.False(TestGame.Shown("shopPage/skins"));

            TestGame.Command("click ShowList 2");
            Assert.True(TestGame.Shown("shopPage/bricks"));
            Assert.False(TestGame.Shown("shopPage/colors"));
            // The selected tab uses the tab_selected sprite and sits at y 383; an idle tab uses
            // tab_idle and sits at y 400. The y positions are checked again after the repeat
            // click.
            Assert.Equal("tab_selected", SpriteOf("shopPage/brickBtn"));
            Assert.Equal("tab_idle", SpriteOf("shopPage/colorBtn"));
            Assert.Equal("brick_item_selected", SpriteOf("shopPage/bricks/view/content/item_0/bg"));
            // Item 1 of the bricks tab is locked, which shows its ying image instead of its icon.
            Assert.True(TestGame.Shown("shopPage/bricks/view/content/item_1/ying"));
            Assert.False(TestGame.Shown("shopPage/bricks/view/content/item_1/icon"));
            Assert.Equal(383f, TestGame.Canvas.Find("shopPage/brickBtn").localPosition.y);
            Assert.Equal(400f, TestGame.Canvas.Find("shopPage/colorBtn").localPosition.y);
            // The current tab again changes nothing: the selection stays.
            TestGame.Command("click ItemClick 3");
            TestGame.Command("click ShowList 2");
            Assert.True(TestGame.Shown("shopPage/freeBuyBtn"));
            Assert.Equal(383f, TestGame.Canvas.Find("shopPage/brickBtn").localPosition.y);

            TestGame.Command("click ShopBack");
            Assert.False(TestGame.Shown("shopPage"));
            Assert.True(TestGame.Shown("startPage"));
            Assert.Equal("700", TestGame.TextOf("startPage/gold"));
        }

        [Fact]
        public void Shop_SelectAndBuyWithGold_OnlyWhenAffordable()
        {
            UIControl ui = TestGame.LaunchWith(d => d.gold = 1200);
            TestGame.Command("click ShowShop");
            TestGame.Command("click ShowList 0");

            // Skin 30 costs 1500: only the video button.
            TestGame.Command("click ItemClick 30");
            Assert.False(TestGame.Shown("shopPage/buyBtn"));
            Assert.True(TestGame.Shown("shopPage/freeBuyBtn"));
            TestGame.Command("click ShopBuy");
            Assert.Equal(1200, ui.GetGold());
            Assert.Equal(0, ui.GetShopData(0)[30]);

            // Skin 10 costs 1000.
            Umeng.Analytics.Calls.Clear();
            TestGame.Command("click ItemClick 10");
            Assert.True(TestGame.Shown("shopPage/buyBtn"));
            Assert.True(TestGame.Shown("shopPage/freeBuyBtn"));
            TestGame.Command("click ShopBuy");
            Assert.Equal("200", TestGame.TextOf("shopPage/gold"));
            // A status of 2 marks the item in use and 1 an owned one. Buying skin 10 for 1000
            // leaves 1200 − 1000 = 200 gold, moves skin 0 from 2 to 1, and makes skin 10 the
            // current one.
            Assert.Equal(new[] { 1, 2 }, new[] { ui.GetShopData(0)[0], ui.GetShopData(0)[10] });
            Assert.Equal(10, ui.GetCurHuman());
            Assert.False(TestGame.Shown("shopPage/buyBtn"));
            Assert.False(TestGame.Shown("shopPage/freeBuyBtn"));
            Assert.True(TestGame.Shown("shopPage/skins/view/content/item_10/icon"));
            Assert.False(TestGame.Shown("shopPage/skins/view/content/item_10/ying"));
            Assert.Equal(new[] { "Event skin10" }, Umeng.Analytics.Calls);
            TestGame.Command("click ShopBack");
            Assert.Equal("200", TestGame.TextOf("startPage/gold"));
            // The Restart reads the saved data back, so 200 here shows the purchase was stored.
            Assert.Equal(200, TestGame.Restart().GetGold());
        }

        [Fact]
        public void Shop_UnlockByVideo()
        {
            UIControl ui = TestGame.LaunchWith(d => d.gold = 0);
            TestGame.Command("click ShowShop");
            // The shop opens on the colours tab, so ItemClick 5 picks colour item 5.
            TestGame.Command("click ItemClick 5");
            Assert.False(TestGame.Shown("shopPage/buyBtn"));
            Assert.True(TestGame.Shown("shopPage/freeBuyBtn"));
            Umeng.Analytics.Calls.Clear();
            Watch("click AdBuy");
            Assert.Equal(new[] { "Event colorAD0", "Event color5", "Event colorAD1" }, Umeng.Analytics.Calls);
            Assert.Equal(new[] { 1, 2 }, new[] { ui.GetShopData(1)[0], ui.GetShopData(1)[5] });
            // Colour item 5 becomes colour 6, one more than its index, just as item 0 matches the
            // default colour 1. No gold is spent.
            Assert.Equal(6, ui.GetCurColor());
            Assert.Equal(0, ui.GetGold());
            Assert.False(TestGame.Shown("shopPage/freeBuyBtn"));
        }

        [Fact]
        public void Shop_EquipOwned_IsUsedInTheNextRace()
        {
            // A status of 1 marks the three items as owned before launch, so clicking them equips
            // them without a buy button.
            UIControl ui = TestGame.LaunchWith(d => { d.skinStatus[20] = 1; d.colorStatus[3] = 1; d.brickStatus[2] = 1; });
            TestGame.Command("click ShowShop");
            // Colour item 3 is colour 4, which is why the race below expects GetColorID to be 4.
            TestGame.Command("click ItemClick 3");
            TestGame.Command("click ShowList 0");
            TestGame.Command("click ItemClick 20");
            TestGame.Command("click ShowList 2");
            TestGame.Command("click ItemClick 2");
            Assert.False(TestGame.Shown("shopPage/buyBtn"));
            Assert.Equal(new[] { 1, 2 }, new[] { ui.GetShopData(0)[0], ui.GetShopData(0)[20] });
            TestGame.Command("click ShopBack");

            // The equipment is checked after a Restart, so it must have been saved when chosen,
            // not only held in memory.
            TestGame.Restart();
            TestGame.Command("click StartClick");
            PlayerControl player = TestGame.Player;
            // Skin slot 20 is human_29 with the model Stickman_suit; colour 4 is green; brick style 2 is "book".
            Assert.Equal("human_29(Clone)", player.name);
            Assert.Equal(4, player.GetColorID());
            Assert.Equal("green (Instance)", player.transform.Find("model/body/Stickman_suit").GetComponent<SkinnedMeshRenderer>().material.name);
            Assert.Same(Resources.Load<Material>("material/book/green"), TestGame.Level.GetColorMat(4));
        }

        [Fact]
        public void Settings_TogglesSaved()
        {
            TestGame.Launch();
            TestGame.Command("click ShowSetting");
            // SettingClick 0 toggles vibration and SettingClick 1 toggles sound, as the on/off
            // checks below show.
            TestGame.Command("click SettingClick 0");
            TestGame.Command("click SettingClick 1");
            Assert.False(TestGame.Shown("settingPage/vibrateBtn/on"));
            Assert.True(TestGame.Shown("settingPage/soundBtn/off"));
            // Off means off: no click sound, no vibration.
            AudioSource sound = TestGame.Canvas.Find("sound").GetComponent<AudioSource>();
            int plays = sound.PlayCount;
            int vibrations = Handheld.VibrateCount;
            TestGame.Command("click SettingBack");
            // UseVibrate is called directly; with both toggles off, neither the play count nor the
            // vibration count changes.
            Object.FindObjectOfType<UIControl>().UseVibrate();
            Assert.Equal(plays, sound.PlayCount);
            Assert.Equal(vibrations, Handheld.VibrateCount);

            TestGame.Restart();
            TestGame.Command("click ShowSetting");
            Assert.True(TestGame.Shown("settingPage/vibrateBtn/off"));
            Assert.True(TestGame.Shown("settingPage/soundBtn/off"));
            // Only vibration is turned back on, and after the next Restart only vibration reads
            // on.
            TestGame.Command("click SettingClick 0");
            TestGame.Restart();
            TestGame.Command("click ShowSetting");
            Assert.True(TestGame.Shown("settingPage/vibrateBtn/on"));
            Assert.False(TestGame.Shown("settingPage/vibrateBtn/off"));
        }

        [Fact]
        public void Settings_FiveQuickTapsShowText_SlowOnesDont()
        {
            TestGame.Launch();
            TestGame.Command("click ShowSetting");
            // Each tap runs a frame; 16 frames (0.53 s) between taps is too slow.
            for (int i = 0; i < 5; i++)
            {
                TestGame.Command("click ClickContinue");
                // Each tap itself runs a frame, so 15 more frames make 16 between taps, which is
                // too slow.
                TestGame.Frames(15);
            }
            Assert.False(TestGame.Shown("settingPage/didText"));
            // Four quick taps are not enough, and leaving the page forgets them.
            for (int i = 0; i < 4; i++)
                TestGame.Command("click ClickContinue");
            Assert.False(TestGame.Shown("settingPage/didText"));
            TestGame.Command("click SettingBack");
            // Leaving and reopening the settings page clears the four quick taps. The tap after it
            // starts a new count, so the four below make the fifth.
            TestGame.Command("click ShowSetting");
            TestGame.Command("click ClickContinue");
            Assert.False(TestGame.Shown("settingPage/didText"));
            // 14 frames (0.47 s) between taps is quick enough: this is the fifth.
            for (int i = 0; i < 4; i++)
            {
                // 13 frames plus the tap's own frame make 14 between taps, which is quick enough.
                TestGame.Frames(13);
                TestGame.Command("click ClickContinue");
            }
            Assert.True(TestGame.Shown("settingPage/didText"));
        }

        [Fact]
        public void Name_SixteenKept_SeventeenRefused()
        {
            TestGame.Launch();
            // "Sixteen chars ok" is 16 characters, which is accepted, saved and put back in the
            // name field after Restart. The 17-character name is refused, so the saved name stays.
            TestGame.Command("name Sixteen chars ok");
            Assert.Equal("Sixteen chars ok", TestGame.Restart().GetName());
            Assert.Equal("Sixteen chars ok", TestGame.Canvas.Find("startPage/InputName").GetComponent<InputField>().text);
            TestGame.Command("name Seventeen chars!!");
            Assert.Equal("Sixteen chars ok", TestGame.Restart().GetName());
        }

        [Fact]
        public void Progress_KeptOverRestart()
        {
            TestGame.Launch();
            WinRace();
            TestGame.Command("click WinBack");
            // Lets the coin animation end, so the gold and level are saved before the Restart.
            CoinsUntilStartPage();
            TestGame.Restart();
            Assert.Equal("100", TestGame.TextOf("startPage/gold"));
            Assert.Equal("2", TestGame.TextOf("startPage/level"));
            Assert.Equal("game002(Clone)", TestGame.Level.gameObject.name);

            TestGame.Command("click ShowSetting");
            TestGame.Command("click SettingClick 1");
            TestGame.Command("click SettingBack");
            TestGame.Command("click ShowShop");
            TestGame.Command("click ItemClick 5");
            Watch("click AdBuy");
            TestGame.Command("click ShopBack");

            TestGame.Restart();
            TestGame.Command("click ShowShop");
            // After the restart, colour item 5, unlocked by video, still shows its selected
            // sprites, and vibration and sound still hold the states set before the restart.
            Assert.Equal("color_item_selected", SpriteOf("shopPage/colors/view/content/item_5/bg"));
            Assert.Equal("color_choose_selected", SpriteOf("shopPage/colors/view/content/item_5/labBg"));
            Assert.False(TestGame.Shown("shopPage/colors/view/content/item_0/labBg"));
            Assert.True(TestGame.Shown("shopPage/colors/view/content/item_4/labBg"));
            TestGame.Command("click ShopBack");
            TestGame.Command("click ShowSetting");
            Assert.True(TestGame.Shown("settingPage/soundBtn/off"));
            Assert.True(TestGame.Shown("settingPage/vibrateBtn/on"));
        }

        [Fact]
        public void AllLevelsCleared_NoScene_StartDoesNothing()
        {
            // Level 4 is the last; skipping it clears them all.
            TestGame.LaunchWith(d => d.curLevel = 3);
            LoseRace();
            Watch("click LoseAd");
            Assert.True(TestGame.Shown("startPage"));
            Assert.Equal("5", TestGame.TextOf("startPage/level"));
            // With no level object, StartClick leaves the start page up and starts no figures. It
            // does the same after a Restart, when the cleared state is read back.
            Assert.Null(TestGame.Level);
            TestGame.Command("click StartClick");
            Assert.True(TestGame.Shown("startPage"));
            Assert.Empty(TestGame.Figures());

            TestGame.Restart();
            Assert.Null(TestGame.Level);
            TestGame.Command("click StartClick");
            Assert.True(TestGame.Shown("startPage"));
            Assert.Empty(TestGame.Figures());
        }
    }
}
