/*
 * Keeps one persistent ad facade across scenes and forwards every banner, interstitial and
 * rewarded-video request to the AdTest4399 component assigned in the Inspector. Awake enforces a
 * single instance with its own check rather than through Singleton<T>. Callers reach it through
 * the static instance field. A rewarded-video callback travels through ShowRewardVideo into
 * AdTest4399, which holds it until its TestBackCall runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdmobInterface : MonoBehaviour
{
    public static AdmobInterface instance;

    /// <summary>
    /// Must be assigned before any forwarding method runs, because each one dereferences it without
    /// a null check.
    /// </summary>
    public AdTest4399 adTest4399;

    public enum BannerPosition
    {
        ABSOLUTE,
        TOP_LEFT,
        TOP_CENTER,
        TOP_RIGHT,
        MIDDLE_LEFT,
        MIDDLE_CENTER,
        MIDDLE_RIGHT,
        BOTTOM_LEFT,
        BOTTOM_CENTER,
        BOTTOM_RIGHT,
    }
    public BannerPosition bannerPosition;
    public bool IsBannerAvailable;

    [Header("Action")]
    public bool IsRewardVideoAvailable = true;

    [HideInInspector] public System.Action OnCompletedRewardVideo;
    [HideInInspector] public System.Action OnFailedRewardVideo;
    [HideInInspector] public System.Action OnCompletedFullScreen;

    public bool IsVideoAdsAvailable = true;
    public bool IsFullScreenAvailable = true;

    public int AdOnVideo = 0;
    public int AdOnFial = 0;

    bool IsRemoveAds = false;

    Coroutine maskCoroutine = null;
    GameObject loadingMask = null;

    bool isFinished = false;

    void Awake()
    {
        #region SetUpSingleton
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            // A second copy, such as one placed in a scene that loads again, destroys its whole
            // GameObject so the first instance stays in charge.
            if (instance != this)
            {
                Destroy(transform.gameObject);
                return;
            }
        }
        #endregion
    }

    public void RegisterEvent(Action OnCompleted, Action OnFailed)
    {
        OnCompletedRewardVideo = null;
        OnFailedRewardVideo = null;

        OnCompletedRewardVideo = OnCompleted;
        OnFailedRewardVideo = OnFailed;
    }

    public void RegisterEventFullScreen(Action OnCompleted, Action OnFailed)
    {
        // Only the completion callback is stored; OnFailed is ignored.
        OnCompletedFullScreen = OnCompleted;
    }

    public void ShowInterstitialIE()
    {
        adTest4399.ShowInter();
    }


    #region Banner
    public void ShowBanner()
    {
        adTest4399.ShowBanner();
    }

    public void RemoveBanner()
    {
        adTest4399.HidBanner();
    }
    #endregion

    #region Rect
    public void ShowRect()
    {
        RemoveBanner();
        ShowBanner();
    }

    /// <summary>
    /// Runs the same remove-then-show sequence as ShowRect.
    /// </summary>
    public void HideRect()
    {
        RemoveBanner();
        ShowBanner();
    }
    #endregion

    #region Mask
    public GameObject LoadingMask
    {
        get
        {
            return loadingMask;
        }
    }
    #endregion

    #region RewardedVideoAds
    public void ShowRewardVideo(Action backCall)
    {
        // The callback goes to AdTest4399, not into OnCompletedRewardVideo set by RegisterEvent.
        adTest4399.ShowVideo(backCall);
    }

    IEnumerator ShowMask()
    {
        yield return new WaitForSeconds(4);
    }

    void onRewardedVideoEvent(string eventName, string msg)
    {
    }
    #endregion
}
