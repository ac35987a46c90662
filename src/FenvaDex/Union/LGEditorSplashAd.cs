/*
 * Implements the splash ad interface with empty members, so loading and showing splash ads have no
 * effect.
 */
using UnityEngine;
namespace FenvaDex.Union
{
    public class LGEditorSplashAd : LGAbsSplashAd
    {
        public override void Dispose()
        {
        }

        public override void LoadSplashAd(LGSplashAdRequestParams requestParams)
        {
        }

        public override void ShowSplashAd()
        {
        }
    }
}
