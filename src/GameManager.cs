/*
 * Drives the match lifecycle. StartGame loads scene 1 and resets the round flags. SetGameOver
 * computes rank and experience once and shows the result panel. RestartGame recomputes the same
 * numbers, saves them into Prefs and returns to scene 0. A revive goes through a rewarded ad whose
 * callback, GetReviveReward, clears isGameOver so that a later SetGameOver can run again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : Singleton<GameManager>
{
    [HideInInspector] public bool TestModel;
    [HideInInspector] public bool isGameOver;
    [HideInInspector] public bool hadGetRevive;

    void Start()
    {
        Application.targetFrameRate = 60;
        Singleton<SoundManager>.Instance.PlayStartBg();
    }

    public void StartGame()
    {
        LoadScene(1);
        isGameOver = false;
        hadGetRevive = false;
        Singleton<SoundManager>.Instance.PlayGameBg();
    }

    public void SetGameOver()
    {
        if(isGameOver)
        {
            return;
        }

        isGameOver = true;

        Singleton<CameraManager>.Instance.MainCamera.GetComponent<CameraFollowTarget>().SetDontFollow();

        bool isWin = true;
        int myRank;
        if (Singleton<PlayerManager>.Instance.humanPlayer.GetComponent<BasePlayer>().playerState == PlayerState.Dead)
        {
            isWin = false;
            // A dead player's rank is playerList.Count + 1, so a list of three gives rank 4.
            myRank = Singleton<PlayerManager>.Instance.playerList.Count + 1;
        }
        else
        {
            isWin = true;
            myRank = 1;
        }

        int myScore = Singleton<PlayerManager>.Instance.humanPlayer.GetComponent<BasePlayer>().score;

        int exp;
        if(myRank > 10)
        {
            exp = 1;
        }
        else
        {
            // Rank 1 earns 10 exp and rank 10 earns 1; any rank past 10 also earns 1.
            exp = 11 - myRank;
        }

        Singleton<GameUiManager>.Instance.ShowPanelOver(myRank, myScore, exp, isWin, hadGetRevive);
    }

    public void RestartGame()
    {
        AdmobInterface.instance.ShowInterstitialIE();
        AdmobInterface.instance.ShowBanner();

        // These stat updates feed the unlock checks in CreateModelList.
        Prefs.GameCount ++;

        int myRank;
        if (Singleton<PlayerManager>.Instance.humanPlayer.GetComponent<BasePlayer>().playerState == PlayerState.Dead)
        {
            myRank = Singleton<PlayerManager>.Instance.playerList.Count + 1;
        }
        else
        {
            myRank = 1;
            Prefs.WinCount ++;
        }

        int exp;
        if(myRank > 10)
        {
            exp = 1;
        }
        else
        {
            exp = 11 - myRank;
        }

        // Adding through Exp's setter may raise Level by one.
        Prefs.Exp += exp;
        Prefs.KillNumber += Singleton<PlayerManager>.Instance.humanPlayer.GetComponent<BasePlayer>().score;
            
        LoadScene(0);
        Singleton<SoundManager>.Instance.PlayStartBg();
    }

    #region Revive
    public void PlayerReviveAds()
    {
        // Passed as the callback that AdTest4399 keeps until its TestBackCall runs.
        AdmobInterface.instance.ShowRewardVideo(GetReviveReward);
    }

    public void GetReviveReward()
    {
        // Clearing isGameOver re-arms SetGameOver for a second death, and hadGetRevive then
        // reaches the over panel.
        isGameOver = false;
        hadGetRevive = true;

        Singleton<PlayerManager>.Instance.SetRevive();
        Singleton<CameraManager>.Instance.MainCamera.GetComponent<CameraFollowTarget>().ContinueFollow();
        Singleton<GameUiManager>.Instance.HidePanelOver();
        Singleton<GameUiManager>.Instance.HideRevivePanel();

        Prefs.ReviveCount ++;
    }
    #endregion

    public void LoadScene(int index)
    {
        SceneManager.LoadScene(index);
    }
}
