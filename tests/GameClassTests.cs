using System.Collections.Generic;
using Tellafen.FarlandSkies.LowPoly;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class GameClassTests
    {
        [Fact]
        public void SkyboxControls()
        {
            TestGame.Launch();
            SkyboxCycleManager cycle = Object.FindObjectOfType<SkyboxCycleManager>();
            Slider slider = GameObject.Find("TimeSlider").GetComponent<Slider>();
            float perSecond = Object.FindObjectOfType<CloudsRotationButton>().RotationPerSecond;

            // The cycle runs over its length and the slider follows it.
            float step = TestGame.Dt / cycle.CycleDuration;
            Assert.Equal(step, cycle.CycleProgress, 5);
            TestGame.Frames(1);
            Assert.Equal(2 * step, slider.value, 5);

            // Clouds turn only while toggled on, by absolute time, on the skybox material.
            Assert.Equal(0f, RenderSettings.skybox.GetFloat("_CloudsRotation"));
            TestGame.Command("click ToggleCloudsRotation");
            Assert.Equal(Time.time * perSecond, RenderSettings.skybox.GetFloat("_CloudsRotation"), 4);
            float kept = RenderSettings.skybox.GetFloat("_CloudsRotation");
            TestGame.Command("click ToggleCloudsRotation");
            TestGame.Frames(1);
            Assert.Equal(kept, RenderSettings.skybox.GetFloat("_CloudsRotation"));

            // Pause holds the progress; a second click resumes it.
            float held = cycle.CycleProgress;
            TestGame.Command("click OnClick");
            TestGame.Frames(10);
            Assert.True(cycle.Paused);
            Assert.Equal(held, cycle.CycleProgress);
            TestGame.Command("click OnClick");
            Assert.Equal(held + step, cycle.CycleProgress, 5);

            // Dragging the slider sets the time of day; the end of a cycle wraps to 0.
            TestGame.Command("click OnValueChanged 0.5");
            Assert.Equal(0.5f + step, slider.value, 5);
            TestGame.Command("click OnValueChanged 0.9999");
            Assert.InRange(cycle.CycleProgress, 0f, step);

            // Without a manager in the scene, the pause button makes one.
            Object.DestroyImmediate(cycle.gameObject);
            TestGame.Command("click OnClick");
            Assert.True(Object.FindObjectOfType<SkyboxCycleManager>().Paused);
        }

        [Fact]
        public void UserData_NewSave_Defaults()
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
        }
    }
}
