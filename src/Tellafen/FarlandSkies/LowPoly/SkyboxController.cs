using UnityEngine;

namespace Tellafen.FarlandSkies.LowPoly
{
    public class SkyboxController : MonoBehaviour
    {
        private float _cloudsRotation;

        /// <summary>
        /// Rotation of the clouds in degrees, passed on to the scene's skybox material.
        /// </summary>
        public float CloudsRotation
        {
            get { return _cloudsRotation; }
            set
            {
                _cloudsRotation = value;
                // A scene may have no skybox; the value is still kept.
                if (RenderSettings.skybox != null)
                {
                    RenderSettings.skybox.SetFloat("_CloudsRotation", value);
                }
            }
        }
    }
}
