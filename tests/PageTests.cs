using System.Collections.Generic;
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
        /// <summary>A user whose save was changed by change before the app opened again.</summary>
        private static UIControl LaunchWith(System.Action<UserData> change)
        {
            TestGame.Launch();
            UserData data = new UserData();
            change(data);
            PlayerPrefs.SetString("UserDatas", JsonUtility.ToJson(data));
            return TestGame.Restart();
        }

        private static Transform Canvas()
        {
            return GameObject.Find("Canvas").transform;
        }

        private static bool Shown(string path)
        {
            return Canvas().Find(path).gameObject.activeSelf;
        }

        private static string TextOf(string path)
        {
            return Canvas().Find(path).GetComponent<Text>().text;
        }

        private static string SpriteOf(string path)
        {
            return Canvas().Find(path).GetComponent<Image>().sprite.name;
        }

        private static PlayerControl Player()
        {
            return Object.FindObjectOfType<PlayerControl>();
        }

        private static GameControl Level()
        {
            return Object.FindObjectOfType<GameControl>();
        }

        /// <summary>A race won as the player's finish does it, then the delay until the win page.</summary>
        private static void WinRace()
        {
            TestGame.Command("click StartClick");
            Level().GameOver(Player().transform.position, true);
            TestGame.Frames(122);
        }

        /// <summary>A race lost by falling off the platform.</summary>
        private static void LoseRace()
        {
            TestGame.Command("click StartClick");
            Player().transform.position = new Vector3(30, -3, 0);
            TestGame.Frames(1);
        }

        /// <summary>Runs frames until the start page is back; the coins seen on the way.</summary>
        private static int CoinsUntilStartPage()
        {
            HashSet<GameObject> coins = new HashSet<GameObject>();
            for (int f = 0; f < 150 && !Shown("startPage"); f++)
            {
                TestGame.Frames(1);
                for (int i = 0; i < Canvas().childCount; i++)
                {
                    if (Canvas().GetChild(i).name.StartsWith("goldImg"))
                        coins.Add(Canvas().GetChild(i).gameObject);
                }
            }
            return coins.Count;
        }

        private static void Watch(string line)
        {
            TestGame.Command(line);
            TestGame.Frames(5);
        }

        [Fact]
        public void WinPage_Collect_ThreeCoins_ThenNextLevel_AndFinishEventNamesTheLevelWon()
        {
            TestGame.Launch();
            Umeng.GA.Calls.Clear();
            Umeng.Analytics.Calls.Clear();
            WinRace();
            Assert.True(Shown("winPage"));
            Assert.Equal("100", TextOf("winPage/reward"));
            Assert.Equal("0", TextOf("winPage/gold"));
            // The level StartLevel sent is the level FinishLevel names, not the next one.
            Assert.Equal(new[] { "StartLevel 1", "FinishLevel 1" }, Umeng.GA.Calls);

            GameControl old = Level();
            // Taps during the coin animation are ignored: no second animation, no video.
            TestGame.Command("click WinBack");
            TestGame.Frames(4);
            TestGame.Command("click WinBack");
            TestGame.Command("click WinAd");
            Assert.Equal(3, CoinsUntilStartPage());
            Assert.False(Shown("winPage"));
            Assert.Equal("100", TextOf("startPage/gold"));
            Assert.Equal("2", TextOf("startPage/level"));
            Assert.DoesNotContain("Event 5xGold0", Umeng.Analytics.Calls);
            Assert.True(old == null);
            Assert.Equal("game002(Clone)", Level().gameObject.name);
            Assert.Equal(0, GameObject.Find("humans").transform.childCount);
        }

        [Fact]
        public void WinPage_FiveTimesByVideo_SevenCoins()
        {
            TestGame.Launch();
            WinRace();
            Umeng.Analytics.Calls.Clear();
            TestGame.Command("click WinAd");
            Assert.Equal(7, CoinsUntilStartPage());
            Assert.Equal("500", TextOf("startPage/gold"));
            Assert.Equal("2", TextOf("startPage/level"));
            Assert.Equal(new[] { "Event 5xGold0", "Event 5xGold1" }, Umeng.Analytics.Calls);
            Assert.Equal("game002(Clone)", Level().gameObject.name);
        }

        [Fact]
        public void LosePage_Retry_SameLevel_SceneRebuilt()
        {
            TestGame.Launch();
            LoseRace();
            Assert.True(Shown("losePage"));
            GameControl old = Level();

            TestGame.Command("click LoseBack");
            Assert.False(Shown("losePage"));
            Assert.True(Shown("startPage"));
            Assert.Equal("1", TextOf("startPage/level"));
            Assert.True(old == null);
            Assert.Equal("game001(Clone)", Level().gameObject.name);
            Assert.Equal(0, GameObject.Find("humans").transform.childCount);

            // The rebuilt level races again.
            TestGame.Command("click StartClick");
            Assert.Equal(5, GameObject.Find("humans").transform.childCount);
        }

        [Fact]
        public void LosePage_SkipByVideo_NextLevel_NoReward()
        {
            TestGame.Launch();
            LoseRace();
            Umeng.Analytics.Calls.Clear();
            Watch("click LoseAd");
            Assert.False(Shown("losePage"));
            Assert.True(Shown("startPage"));
            Assert.Equal("2", TextOf("startPage/level"));
            Assert.Equal("0", TextOf("startPage/gold"));
            Assert.Equal(new[] { "Event SkipLv0", "Event SkipLv1" }, Umeng.Analytics.Calls);
            Assert.Equal("game002(Clone)", Level().gameObject.name);
        }

        [Fact]
        public void Shop_OpenTabsAndBack()
        {
            LaunchWith(d => d.gold = 700);
            TestGame.Command("click ShowShop");
            Assert.True(Shown("shopPage"));
            Assert.False(Shown("startPage"));
            Assert.Equal("700", TextOf("shopPage/gold"));
            // The shop opens on the colours tab.
            Assert.True(Shown("shopPage/colors"));
            Assert.False(Shown("shopPage/skins"));

            TestGame.Command("click ShowList 2");
            Assert.True(Shown("shopPage/bricks"));
            Assert.False(Shown("shopPage/colors"));
            Assert.Equal("tab_selected", SpriteOf("shopPage/brickBtn"));
            Assert.Equal("tab_idle", SpriteOf("shopPage/colorBtn"));
            Assert.Equal("brick_item_selected", SpriteOf("shopPage/bricks/view/content/item_0/bg"));
            Assert.True(Shown("shopPage/bricks/view/content/item_1/ying"));
            Assert.False(Shown("shopPage/bricks/view/content/item_1/icon"));
            Assert.Equal(383f, Canvas().Find("shopPage/brickBtn").localPosition.y);
            Assert.Equal(400f, Canvas().Find("shopPage/colorBtn").localPosition.y);
            // The current tab again changes nothing: the selection stays.
            TestGame.Command("click ItemClick 3");
            TestGame.Command("click ShowList 2");
            Assert.True(Shown("shopPage/freeBuyBtn"));
            Assert.Equal(383f, Canvas().Find("shopPage/brickBtn").localPosition.y);

            TestGame.Command("click ShopBack");
            Assert.False(Shown("shopPage"));
            Assert.True(Shown("startPage"));
            Assert.Equal("700", TextOf("startPage/gold"));
        }

        [Fact]
        public void Shop_SelectAndBuyWithGold_OnlyWhenAffordable()
        {
            UIControl ui = LaunchWith(d => d.gold = 1200);
            TestGame.Command("click ShowShop");
            TestGame.Command("click ShowList 0");

            // Skin 30 costs 1500: only the video button.
            TestGame.Command("click ItemClick 30");
            Assert.False(Shown("shopPage/buyBtn"));
            Assert.True(Shown("shopPage/freeBuyBtn"));
            TestGame.Command("click ShopBuy");
            Assert.Equal(1200, ui.GetGold());
            Assert.Equal(0, ui.GetShopData(0)[30]);

            // Skin 10 costs 1000.
            Umeng.Analytics.Calls.Clear();
            TestGame.Command("click ItemClick 10");
            Assert.True(Shown("shopPage/buyBtn"));
            Assert.True(Shown("shopPage/freeBuyBtn"));
            TestGame.Command("click ShopBuy");
            Assert.Equal("200", TextOf("shopPage/gold"));
            Assert.Equal(new[] { 1, 2 }, new[] { ui.GetShopData(0)[0], ui.GetShopData(0)[10] });
            Assert.Equal(10, ui.GetCurHuman());
            Assert.False(Shown("shopPage/buyBtn"));
            Assert.False(Shown("shopPage/freeBuyBtn"));
            Assert.True(Shown("shopPage/skins/view/content/item_10/icon"));
            Assert.False(Shown("shopPage/skins/view/content/item_10/ying"));
            Assert.Equal(new[] { "Event skin10" }, Umeng.Analytics.Calls);
            TestGame.Command("click ShopBack");
            Assert.Equal("200", TextOf("startPage/gold"));
            Assert.Equal(200, TestGame.Restart().GetGold());
        }

        [Fact]
        public void Shop_UnlockByVideo()
        {
            UIControl ui = LaunchWith(d => d.gold = 0);
            TestGame.Command("click ShowShop");
            TestGame.Command("click ItemClick 5");
            Assert.False(Shown("shopPage/buyBtn"));
            Assert.True(Shown("shopPage/freeBuyBtn"));
            Umeng.Analytics.Calls.Clear();
            Watch("click AdBuy");
            Assert.Equal(new[] { "Event colorAD0", "Event color5", "Event colorAD1" }, Umeng.Analytics.Calls);
            Assert.Equal(new[] { 1, 2 }, new[] { ui.GetShopData(1)[0], ui.GetShopData(1)[5] });
            Assert.Equal(6, ui.GetCurColor());
            Assert.Equal(0, ui.GetGold());
            Assert.False(Shown("shopPage/freeBuyBtn"));
        }

        [Fact]
        public void Shop_EquipOwned_IsUsedInTheNextRace()
        {
            UIControl ui = LaunchWith(d => { d.skinStatus[20] = 1; d.colorStatus[3] = 1; d.brickStatus[2] = 1; });
            TestGame.Command("click ShowShop");
            TestGame.Command("click ItemClick 3");
            TestGame.Command("click ShowList 0");
            TestGame.Command("click ItemClick 20");
            TestGame.Command("click ShowList 2");
            TestGame.Command("click ItemClick 2");
            Assert.False(Shown("shopPage/buyBtn"));
            Assert.Equal(new[] { 1, 2 }, new[] { ui.GetShopData(0)[0], ui.GetShopData(0)[20] });
            TestGame.Command("click ShopBack");

            TestGame.Restart();
            TestGame.Command("click StartClick");
            PlayerControl player = Player();
            // Skin slot 20 is human_29 with the model Stickman_suit; colour 4 is green; brick style 2 is "book".
            Assert.Equal("human_29(Clone)", player.name);
            Assert.Equal(4, player.GetColorID());
            Assert.Equal("green (Instance)", player.transform.Find("model/body/Stickman_suit").GetComponent<SkinnedMeshRenderer>().material.name);
            Assert.Same(Resources.Load<Material>("material/book/green"), Level().GetColorMat(4));
        }

        [Fact]
        public void Settings_TogglesSaved()
        {
            TestGame.Launch();
            TestGame.Command("click ShowSetting");
            TestGame.Command("click SettingClick 0");
            TestGame.Command("click SettingClick 1");
            Assert.False(Shown("settingPage/vibrateBtn/on"));
            Assert.True(Shown("settingPage/soundBtn/off"));
            // Off means off: no click sound, no vibration.
            AudioSource sound = Canvas().Find("sound").GetComponent<AudioSource>();
            int plays = sound.PlayCount;
            int vibrations = Handheld.VibrateCount;
            TestGame.Command("click SettingBack");
            Object.FindObjectOfType<UIControl>().UseVibrate();
            Assert.Equal(plays, sound.PlayCount);
            Assert.Equal(vibrations, Handheld.VibrateCount);

            TestGame.Restart();
            TestGame.Command("click ShowSetting");
            Assert.True(Shown("settingPage/vibrateBtn/off"));
            Assert.True(Shown("settingPage/soundBtn/off"));
            TestGame.Command("click SettingClick 0");
            TestGame.Restart();
            TestGame.Command("click ShowSetting");
            Assert.True(Shown("settingPage/vibrateBtn/on"));
            Assert.False(Shown("settingPage/vibrateBtn/off"));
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
                TestGame.Frames(15);
            }
            Assert.False(Shown("settingPage/didText"));
            // Four quick taps are not enough, and leaving the page forgets them.
            for (int i = 0; i < 4; i++)
                TestGame.Command("click ClickContinue");
            Assert.False(Shown("settingPage/didText"));
            TestGame.Command("click SettingBack");
            TestGame.Command("click ShowSetting");
            TestGame.Command("click ClickContinue");
            Assert.False(Shown("settingPage/didText"));
            // 14 frames (0.47 s) between taps is quick enough: this is the fifth.
            for (int i = 0; i < 4; i++)
            {
                TestGame.Frames(13);
                TestGame.Command("click ClickContinue");
            }
            Assert.True(Shown("settingPage/didText"));
        }

        [Fact]
        public void Name_SixteenKept_SeventeenRefused()
        {
            TestGame.Launch();
            TestGame.Command("name Sixteen chars ok");
            Assert.Equal("Sixteen chars ok", TestGame.Restart().GetName());
            Assert.Equal("Sixteen chars ok", Canvas().Find("startPage/InputName").GetComponent<InputField>().text);
            TestGame.Command("name Seventeen chars!!");
            Assert.Equal("Sixteen chars ok", TestGame.Restart().GetName());
        }

        [Fact]
        public void Progress_KeptOverRestart()
        {
            TestGame.Launch();
            WinRace();
            TestGame.Command("click WinBack");
            CoinsUntilStartPage();
            TestGame.Restart();
            Assert.Equal("100", TextOf("startPage/gold"));
            Assert.Equal("2", TextOf("startPage/level"));
            Assert.Equal("game002(Clone)", Level().gameObject.name);

            TestGame.Command("click ShowSetting");
            TestGame.Command("click SettingClick 1");
            TestGame.Command("click SettingBack");
            TestGame.Command("click ShowShop");
            TestGame.Command("click ItemClick 5");
            Watch("click AdBuy");
            TestGame.Command("click ShopBack");

            TestGame.Restart();
            TestGame.Command("click ShowShop");
            Assert.Equal("color_item_selected", SpriteOf("shopPage/colors/view/content/item_5/bg"));
            Assert.Equal("color_choose_selected", SpriteOf("shopPage/colors/view/content/item_5/labBg"));
            Assert.False(Shown("shopPage/colors/view/content/item_0/labBg"));
            Assert.True(Shown("shopPage/colors/view/content/item_4/labBg"));
            TestGame.Command("click ShopBack");
            TestGame.Command("click ShowSetting");
            Assert.True(Shown("settingPage/soundBtn/off"));
            Assert.True(Shown("settingPage/vibrateBtn/on"));
        }

        [Fact]
        public void AllLevelsCleared_NoScene_StartDoesNothing()
        {
            // Level 4 is the last; skipping it clears them all.
            LaunchWith(d => d.curLevel = 3);
            LoseRace();
            Watch("click LoseAd");
            Assert.True(Shown("startPage"));
            Assert.Equal("5", TextOf("startPage/level"));
            Assert.Null(Level());
            TestGame.Command("click StartClick");
            Assert.True(Shown("startPage"));
            Assert.Equal(0, GameObject.Find("humans").transform.childCount);

            TestGame.Restart();
            Assert.Null(Level());
            TestGame.Command("click StartClick");
            Assert.True(Shown("startPage"));
            Assert.Equal(0, GameObject.Find("humans").transform.childCount);
        }
    }
}
