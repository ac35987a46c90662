using UnityEngine;

namespace Tellafen.FarlandSkies.LowPoly
{
    public class SkyboxCycleManager : MonoBehaviour
    {
        /// <summary>
        /// Length of one full cycle in seconds.
        /// </summary>
        public float CycleDuration = 120f;

        public bool Paused;

        /// <summary>
        /// Position in the cycle from 0 up to 1; reaching 1 starts the next cycle at 0.
        /// </summary>
        public float CycleProgress;

        protected void Update()
        {
            if (Paused) return;

            CycleProgress += Time.deltaTime / CycleDuration;
            CycleProgress %= 1f;
        }
    }
}
