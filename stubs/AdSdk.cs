// Plain stand-in for the Android activity with its ad SDK, which AdTest4399 reaches through the Android
// bridge. No ads are shown: each call prints one "[ad]" line, and a rewarded video completes on the next
// frame by calling TestBackCall on the object named in Init_Incentive_video (Unity's UnitySendMessage).
using System;
using UnityEngine;

namespace AdSdk
{
    public class AdActivity
    {
        public static AdActivity current = new AdActivity();

        public bool bannerShowing;
        public bool nativeShowing;
        string videoObject;

        static void Log(string line) => Console.WriteLine("[ad] " + line);

        public void Init(string appId, string bannerId, string videoId, string interstitialId, string openScreenId, string nativeId)
        {
            Log("Init " + string.Join(" ", appId, bannerId, videoId, interstitialId, openScreenId, nativeId));
        }

        public void Init_Banner() => Log("Init_Banner");

        public void Show_Banner()
        {
            bannerShowing = true;
            Log("Show_Banner");
        }

        public void del_Banner()
        {
            bannerShowing = false;
            Log("del_Banner");
        }

        public void Init_Native() => Log("Init_Native");

        public void Show_Native()
        {
            nativeShowing = true;
            Log("Show_Native");
        }

        public void Hid_Native()
        {
            nativeShowing = false;
            Log("Hid_Native");
        }

        public void Init_Interstitial() => Log("Init_Interstitial");

        public void Show_Interstitial() => Log("Show_Interstitial");

        public void Init_Incentive_video(string objectName)
        {
            videoObject = objectName;
            Log("Init_Incentive_video " + objectName);
        }

        public void Show_Incentive_video()
        {
            Log("Show_Incentive_video");
            if (videoObject != null)
            {
                Engine.Later(null, 0, () => Engine.SendMessage(videoObject, "TestBackCall"));
            }
        }
    }
}
