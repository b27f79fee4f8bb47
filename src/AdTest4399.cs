/*
 * Bridges Unity to Android ad calls. Start fetches the current Android activity, calls its Init
 * method with six ad ids, then queues banner, native, video and interstitial setup at staggered
 * delays. Every public wrapper forwards one call to that activity object and logs it, doing
 * nothing while jo is null. ShowVideo stores a callback that TestBackCall later runs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AdTest4399 : MonoBehaviour
{
    string App_id = "YOUR_APP_ID";

    string Banner_id = "YOUR_BANNER_ID";

    string Incentive_video_id = "YOUR_INCENTIVE_VIDEO_ID";
    
    string Interstitial_id = "YOUR_INTERSTITIAL_ID";

    string OpenScreen_id = "YOUR_OPEN_SCREEN_ID";

    string Native_id = "YOUR_NATIVE_ID";

    /// <summary>
    /// Handle to Unity's player class on the Java side; it is only used to read the static
    /// currentActivity.
    /// </summary>
    AndroidJavaClass jc;
    private AndroidJavaObject jo;
    Action backCall;


    private void Start()
    {
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

        jo.Call("Init",App_id,Banner_id,Incentive_video_id,Interstitial_id,OpenScreen_id,Native_id);//调用init方法传参

        // Invoke looks methods up by their name strings, so renaming InitBanner, InitNative,
        // InitVideo or InitInter silently stops them from being scheduled.
        Invoke("InitBanner", 0.5f);
        Invoke("InitNative", 0.8f);
        Invoke("InitVideo", 1f);
        Invoke("InitInter", 1.5f);
        
    }

    public void InitBanner()
    {
        if (jo != null)
        {
            jo.Call("Init_Banner");
            Debug.Log("ad InitBanner");
        }
    }

    public void ShowBanner()
    {
        if (jo != null)
        {
            jo.Call("Show_Banner");
            Debug.Log("ad ShowBanner");
        }
    }

    public void HidBanner()
    {
        if (jo != null)
        {
            jo.Call("del_Banner");
            Debug.Log("ad HidBanner");
        }
    }

    public void InitNative()
    {
        if (jo != null)
        {
            jo.Call("Init_Native");
            Debug.Log("ad InitNative");
        }
    }

    public void ShowNative()
    {
        if (jo != null)
        {
            jo.Call("Show_Native");
            Debug.Log("ad ShowNative");
        }
    }

    public void HidNative()
    {
        if (jo != null)
        {
            jo.Call("Hid_Native");
            Debug.Log("ad HidNative");
        }
    }

    public void InitInter()
    {
        if (jo != null)
        {
            jo.Call("Init_Interstitial");
            Debug.Log("ad InitInter");
        }
    }

    public void ShowInter()
    {
        if (jo != null)
        {
            jo.Call("Show_Interstitial");
            Debug.Log("ad ShowInter");
        }
    }

    public void InitVideo()
    {
        if (jo != null)
        {
            // Unlike the other setup calls, this one passes the GameObject's name as an argument.
            jo.Call("Init_Incentive_video", name);
            Debug.Log("ad InitVideo");
        }
    }

    public void ShowVideo(Action back)
    {
        if (jo != null)
        {
            // Overwrites any earlier callback, so only the latest one is kept for TestBackCall.
            backCall = back;
            jo.Call("Show_Incentive_video");
            Debug.Log("ad ShowVideo");
        }
    }

    public void TestBackCall()
    {
        // Throws NullReferenceException if no ShowVideo call has stored a callback yet, for
        // example while jo was null.
        backCall();
    }
}
