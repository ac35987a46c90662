/*
 * Implements the banner ad interface with empty members, so loading, showing and removing banners
 * do nothing when this implementation is used.
 */
using UnityEngine;
namespace FenvaDex.Union
{
    public class LGEditorBannerAd : LGAbsBannerAd
    {
        public override void Dispose()
        {
        }

        public override void LoadBannerAd(LGBannerAdRequestParams bannerAdRequestParams)
        {
        }

        public override void ShowBannerAd(int x, int y)
        {
        }
        public override void RemoveBannerAd()
        {
        }
    }
}
