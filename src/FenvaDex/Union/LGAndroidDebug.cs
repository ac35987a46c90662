/*
 * Forwards each debug action to the debug service object from LGAndroidCoreObjectFactory, fetching
 * that service anew on every call and invoking one Java method synchronously.
 */
using UnityEngine;
namespace FenvaDex.Union
{
    public  class LGAndroidDebug : LGAbsDebug
    {
        public override void ShowSdkVersion()
        {
            LGAndroidCoreObjectFactory.GetDebugService().Call("showSdkVersion");
        }
        public override string GetSDKVersion()
        {
            // Returns the Java string unchanged, on the calling thread.
            return LGAndroidCoreObjectFactory.GetDebugService().Call<string>("getSdkVersion");
        }

        public override void PlayBackgroundMusic()
        {
            LGAndroidCoreObjectFactory.GetDebugService().Call("playBackgroundMusic");
        }

        public override void StopBackgroundMusic()
        {
            LGAndroidCoreObjectFactory.GetDebugService().Call("stopBackgroundMusic");
        }
    }
}
