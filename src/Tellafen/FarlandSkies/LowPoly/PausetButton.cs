/*
 * Flips the pause state of the shared skybox cycle manager on each click.
 */
using Tellafen.FarlandSkies.Core.Helpers;
using UnityEngine;

namespace Tellafen.FarlandSkies.LowPoly
{
    public class PausetButton : MonoBehaviour
    {
        public void OnClick()
        {
            var cycleManager = Singleton<SkyboxCycleManager>.Instance;
            cycleManager.Paused = !cycleManager.Paused;
        }
    }
}
