using System.Collections.Generic;
using Tellafen.FarlandSkies.LowPoly;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class GameClassTests
    {
        const float dt = 1f / 30f;

        [Fact]
        public void SkyboxControls()
        {
            Engine.Clear();
            Material sky = new Material("Skybox");
            RenderSettings.skybox = sky;
            new GameObject("SkyboxController").AddComponent<SkyboxController>();
            SkyboxCycleManager cycle = new GameObject("SkyboxCycleManager").AddComponent<SkyboxCycleManager>();
            GameObject demo = new GameObject("SkyboxDemo");
            CloudsRotationButton clouds = demo.AddComponent<CloudsRotationButton>();
            PausetButton pause = demo.AddComponent<PausetButton>();
            Slider slider = demo.AddComponent<Slider>();
            TimeSlider timeSlider = demo.AddComponent<TimeSlider>();
            Engine.Frame(dt);

            // The cycle runs over its length and the slider follows it.
            float step = dt / cycle.CycleDuration;
            Assert.Equal(step, cycle.CycleProgress, 5);
            Engine.Frame(dt);
            Assert.Equal(2 * step, slider.value, 5);

            // Clouds turn only while toggled on, by absolute time, on the skybox material.
            Assert.Equal(0f, sky.GetFloat("_CloudsRotation"));
            clouds.ToggleCloudsRotation();
            Engine.Frame(dt);
            Assert.Equal(Time.time * clouds.RotationPerSecond, sky.GetFloat("_CloudsRotation"), 4);
            clouds.ToggleCloudsRotation();
            float kept = sky.GetFloat("_CloudsRotation");
            Engine.Frame(dt);
            Assert.Equal(kept, sky.GetFloat("_CloudsRotation"));

            // Pause holds the progress; a second click resumes it.
            pause.OnClick();
            float held = cycle.CycleProgress;
            for (int i = 0; i < 10; i++) Engine.Frame(dt);
            Assert.True(cycle.Paused);
            Assert.Equal(held, cycle.CycleProgress);
            pause.OnClick();
            Engine.Frame(dt);
            Assert.Equal(held + step, cycle.CycleProgress, 5);

            // Dragging the slider sets the time of day; the end of a cycle wraps to 0.
            timeSlider.OnValueChanged(0.5f);
            Engine.Frame(dt);
            Assert.Equal(0.5f + step, slider.value, 5);
            timeSlider.OnValueChanged(1f - step / 2);
            Engine.Frame(dt);
            Assert.InRange(cycle.CycleProgress, 0f, step);

            // Without a manager in the scene, the pause button makes one.
            Engine.Clear();
            new GameObject("PauseButton").AddComponent<PausetButton>().OnClick();
            Assert.True(Object.FindObjectOfType<SkyboxCycleManager>().Paused);
        }

        [Fact]
        public void UserDataShopRules()
        {
            // A new save: item 0 of each tab in use, the rest locked, colour 1, vibration and sound on.
            UserData data = new UserData();
            Assert.Equal(new List<int> { 1, 1 }, data.setStatus);
            Assert.Equal(1, data.curColor);
            int[] counts = { 38, 8, 8 };
            for (int tab = 0; tab < 3; tab++)
            {
                List<int> list = data.GetShopData(tab);
                Assert.Equal(counts[tab], list.Count);
                Assert.Equal(2, list[0]);
                Assert.All(list.GetRange(1, list.Count - 1), s => Assert.Equal(0, s));
            }

            // Buying takes the gold and equips; the old item is kept as owned.
            data.gold = 1200;
            data.BuyGoods(0, 5, 500);
            Assert.Equal(700, data.gold);
            Assert.Equal(5, data.curHuman);
            Assert.Equal(1, data.GetShopData(0)[0]);
            Assert.Equal(2, data.GetShopData(0)[5]);

            // A colour unlocked by video costs nothing; the colour id is the slot plus one.
            data.FreeGoods(1, 3);
            Assert.Equal(700, data.gold);
            Assert.Equal(4, data.curColor);
            data.FreeGoods(2, 7);
            Assert.Equal(7, data.curBirck);

            // Equipping an owned item moves the in-use mark back.
            data.UseGoods(0, 0);
            Assert.Equal(0, data.curHuman);
            Assert.Equal(new[] { 2, 1 }, new[] { data.GetShopData(0)[0], data.GetShopData(0)[5] });
            Assert.Single(data.GetShopData(1), s => s == 2);

            // The save survives JsonUtility, as UIControl stores it.
            UserData loaded = JsonUtility.FromJson<UserData>(JsonUtility.ToJson(data));
            Assert.Equal(data.GetShopData(0), loaded.GetShopData(0));
            Assert.Equal(new[] { 700, 4, 7 }, new[] { loaded.gold, loaded.curColor, loaded.curBirck });
        }
    }
}
