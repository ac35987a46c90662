/*
 * Builds the Java request objects that the mediation ad service's load calls take, one per ad
 * type, from the C# request parameters. Each public builder first calls
 * CreateAndSetBaseAndroidJavaObject, which creates an instance of the named Java class and fills
 * the fields every ad type shares. The builder then sets its own type-specific fields on the
 * returned object. Values are written straight into Java fields by name, so each name string must
 * match a field of that Java class or the call fails at run time.
 */
using UnityEngine;

namespace FenvaDex.Union
{
    public static class CSharpParamsToAndroidJavaObjectHelper
    {
        /// <summary>
        /// 全屏视频
        /// </summary>
        public static AndroidJavaObject MediationFullScreenVideoAdDTO(LGFullScreenVideoAdRequestParams cSharpFullScreenVideoAdDto)
        {
            // The full-screen request needs nothing beyond the shared base fields.
            return CreateAndSetBaseAndroidJavaObject("com.ss.union.game.sdk.core.ad_mediation.dto.LGMediationAdFullScreenVideoAdDTO", cSharpFullScreenVideoAdDto);
        }

        /// <summary>
        /// 处理激励视频
        /// </summary>
        public static AndroidJavaObject MediationRewardVideoAdDTO(LGRewardVideoAdRequestParams cSharpRewardVideoAdDto)
        {
            var androidJavaObject = CreateAndSetBaseAndroidJavaObject("com.ss.union.game.sdk.core.ad_mediation.dto.LGMediationAdRewardVideoAdDTO",
                cSharpRewardVideoAdDto);
            // The reward user, name, amount and extra data are written after the base fields, onto
            // the same Java object.
            androidJavaObject.Set("userID", cSharpRewardVideoAdDto.userID);
            androidJavaObject.Set("rewardName", cSharpRewardVideoAdDto.rewardName);
            androidJavaObject.Set("rewardAmount", cSharpRewardVideoAdDto.rewardAmount);
            androidJavaObject.Set("mediaExtra", cSharpRewardVideoAdDto.mediaExtra);
            return androidJavaObject;
        }

        /// <summary>
        /// banner
        /// </summary>
        public static AndroidJavaObject MediationBannerAdDTO(LGBannerAdRequestParams bannerAdRequestParams)
        {
            var mediationBannerAdDTO = CreateAndSetBaseAndroidJavaObject(
                "com.ss.union.game.sdk.core.ad_mediation.dto.LGMediationAdNativeBannerAdDTO", bannerAdRequestParams);
            // refreshTime and allowShowCloseBtn are the only banner-specific fields; the Java
            // class built is the native banner DTO.
            mediationBannerAdDTO.Set("refreshTime", bannerAdRequestParams.refreshTime);
            mediationBannerAdDTO.Set("allowShowCloseBtn", bannerAdRequestParams.allowShowCloseBtn);
            return mediationBannerAdDTO;
        }

        /// <summary>
        /// 开屏
        /// </summary>
        public static AndroidJavaObject MediationSplashAdDTO(LGSplashAdRequestParams splashAdRequestParams)
        {
            var mediationSplashAdDTO =
                CreateAndSetBaseAndroidJavaObject(
                    "com.ss.union.game.sdk.core.ad_mediation.dto.LGMediationAdSplashAdDTO", splashAdRequestParams);
            // The C# defaultCodeId goes into the Java field defaultAdRitId; the two names differ,
            // so a rename on either side must keep this mapping.
            mediationSplashAdDTO.Set("defaultAdRitId", splashAdRequestParams.defaultCodeId);
            mediationSplashAdDTO.Set("timeOut", splashAdRequestParams.timeOut);
            return mediationSplashAdDTO;
        }

        /// <summary>
        /// Shared step: className picks the Java DTO class, which needs a no-argument constructor
        /// and every field set below.
        /// </summary>
        private static AndroidJavaObject CreateAndSetBaseAndroidJavaObject(string className, 
            LGBaseAdRequestParams baseConfigAdDto)
        {
            AndroidJavaObject baseAndroidJavaObject = new AndroidJavaObject(className);
            baseAndroidJavaObject.Set("context", LGAndroidCoreObjectFactory.GetActivity());
            baseAndroidJavaObject.Set("codeID", baseConfigAdDto.codeId);
            // The image size is a nested Java class built through its two-argument constructor
            // from Width and Height, then assigned as an object field.
            AndroidJavaObject expectedImageSize =
                new AndroidJavaObject(
                    "com.ss.union.game.sdk.core.ad_mediation.dto.LGMediationAdBaseConfigAdDTO$ExpectedImageSize",
                    baseConfigAdDto.expectedImageSize.Width, baseConfigAdDto.expectedImageSize.Height);
            baseAndroidJavaObject.Set("expectedImageSize", expectedImageSize);
            baseAndroidJavaObject.Set("supDeepLink", baseConfigAdDto.supDeepLink);
            baseAndroidJavaObject.Set("requestAdCount", baseConfigAdDto.requestAdCount);
            baseAndroidJavaObject.Set("videoPlayOrientation", baseConfigAdDto.videoPlayOrientation);
            // Express mode is switched on by a Java method call, not a field; when isExpressAd is
            // false nothing is called and the Java default stays.
            if (baseConfigAdDto.isExpressAd)
            {
                //激活优先使用模版广告
                baseAndroidJavaObject.Call("setCurrentIsExpressAd");
            }

            return baseAndroidJavaObject;
        }
}
}
