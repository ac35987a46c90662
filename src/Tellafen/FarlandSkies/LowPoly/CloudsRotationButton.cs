/*
 * While toggled on, sets the skybox clouds rotation each frame to Time.time times
 * RotationPerSecond, for example 30 at 30 seconds with the default of 1.
 */
using Tellafen.FarlandSkies.Core.Helpers;
using UnityEngine;

namespace Tellafen.FarlandSkies.LowPoly
{
    public class CloudsRotationButton : MonoBehaviour
    {
        public float RotationPerSecond = 1f;

        private bool _rotate;

        protected void Update()
        {
            if (_rotate)
            {
                Singleton<SkyboxController>.Instance.CloudsRotation = Time.time*RotationPerSecond;
            }
        }

        public void ToggleCloudsRotation() { _rotate = !_rotate; }
    }
}
