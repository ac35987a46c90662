/*
 * Keeps a UI Slider and the skybox cycle progress in step: each frame the slider shows the
 * progress, and changes made through the slider write it back.
 */
using Tellafen.FarlandSkies.Core.Helpers;
using UnityEngine;
using UnityEngine.UI;

namespace Tellafen.FarlandSkies.LowPoly
{
    public class TimeSlider : MonoBehaviour
    {
        private Slider _slider;
        private SkyboxCycleManager _cycleManager;

        protected void Awake() { _slider = GetComponent<Slider>(); }

        protected void Start() { _cycleManager = Singleton<SkyboxCycleManager>.Instance; }

        protected void Update() { _slider.value = _cycleManager.CycleProgress; }

        public void OnValueChanged(float value) { _cycleManager.CycleProgress = value; }
    }
}
