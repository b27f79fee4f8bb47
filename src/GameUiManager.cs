/*
 * Drives the in-game UI: a full-screen fade mask, the kill counter, name labels that follow
 * players, popups and the end-of-game panels. ShowPanelOver chooses among three outcomes: a
 * victory panel shown after half a second, the final panel, or a revive panel. The revive panel's
 * CountDown coroutine opens the final panel at zero unless HideRevivePanel stops it first. Revive
 * and restart clicks are passed on to GameManager.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameUiManager : Singleton<GameUiManager> {
    public GameObject panelOver;
    public GameObject uiFollowElePrefab;
    public GameObject revivePanel;
    public GameObject txtAddsScore;
    public GameObject reviveBtn;
    public Text txtRank;
    public Text txtKillNum;
    public Text txtExp;
    public Text txtTitle;
    public Text txtLevel;
    public Text txtGameKillNum;
    public Text countDownTxt;
    public Text txtKillInfor;

    /// <summary>
    /// Seconds shown by the revive countdown; -1 acts as a stop signal.
    /// </summary>
    int countDownTime = 6;

    private void Start()
    {
        // Fades the mask to clear over half a second when the scene starts, then disables it.
        HideMask(0.5f , null);
    }
    private void Update()
    {

    }
    
    public void UpdateKillTxt() {
        // Shows the human player's score, which AutoPlayer raises for each kill it credits to that
        // player.
        txtGameKillNum.text = Singleton<PlayerManager>.Instance.humanPlayer.GetComponent<BasePlayer>().score.ToString();
    }

    /// <summary>
    /// 显示Mask
    /// </summary>
    /// <param name="time">显示时间</param>
    /// <param name="action">显示完成后的回调</param>
    public void ShowMask(float time, System.Action action = null) {
        GameObject maskObj = transform.Find("Mask").gameObject;
        maskObj.SetActive(true);
        // The mask is reset to transparent black first, so the fade always runs from clear to
        // opaque whatever a previous call left.
        maskObj.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        maskObj.GetComponent<Image>().DOColor(new Color(0, 0, 0, 1), time).OnComplete(() => {
            if (action != null)
            {
                action();
            }
        });
    }

    /// <summary>
    /// time 隐藏Mask
    /// </summary>
    /// <param name="time">隐藏时间</param>
    /// <param name="action">回调</param>
    public void HideMask(float time , System.Action action = null) {
        GameObject mask = transform.Find("Mask").gameObject;
        // The mask is disabled only after the fade ends, so it keeps covering the screen while
        // fading.
        mask.GetComponent<Image>().DOColor(new Color(0, 0, 0, 0), time).OnComplete(() => {
            mask.SetActive(false);
            if (action != null)
            {
                action();
            }
        });
    }
    public void ShowPanelOver(int rank, int killNum, int exp, bool isWin , bool hadRevive)
    {
        txtRank.text = rank.ToString();
        txtKillNum.text = killNum.ToString();
        txtExp.text = exp.ToString();
        txtLevel.text = Prefs.Level.ToString();
        if (isWin)
        {
            txtTitle.text = LocalizationManager.GetInstance.GetValue("Victory");
            // On a win, the final panel appears half a second later through Invoke.
            Invoke("ShowPanelOver", 0.5f);
        }
        else {
            txtTitle.text = LocalizationManager.GetInstance.GetValue("Defeated");
            // A player who has already revived goes straight to the final panel; otherwise the
            // revive offer appears with a countdown.
            if (hadRevive)
            {
                revivePanel.SetActive(false);
                panelOver.SetActive(true);
            }
            else {
                //显示继续按钮
                revivePanel.SetActive(true);
                StartCoroutine(CountDown());
            }
        }
      
    }

    
    public void OnRestartClk()
    {
        Singleton<GameManager>.Instance.RestartGame();
    }
    
    public void CreateUiFollower(GameObject target , string name)
    {
        // Each follower is parented under the PanelFollow child, tracks the given target and shows
        // the given name.
        GameObject uiObj = GameObject.Instantiate(uiFollowElePrefab, transform.Find("PanelFollow"));
        uiObj.GetComponent<UIFollowTarget>().tartgetGo = target;
        uiObj.GetComponentInChildren<Text>().text = name;
    }

    private void ShowPanelOver()
    {
        panelOver.SetActive(true);
    }
    public void HidePanelOver() {
        panelOver.SetActive(false);
    }
    /// <summary>
    /// At -1, CountDown fails both its zero check and its loop condition, so it exits without
    /// opening the final panel.
    /// </summary>
    public void HideRevivePanel() {
        //停止倒计时
        countDownTime = -1;
        revivePanel.SetActive(false);
    }
    public void OnContinueClk() {
        Singleton<GameManager>.Instance.PlayerReviveAds();
 
    }


    public void ShowAddScore() {
        txtAddsScore.SetActive(true);
        // Grows from zero with a bounce over one second, then hides until the next kill.
        txtAddsScore.transform.localScale = Vector3.zero;
        txtAddsScore.transform.DOScale(1, 1).SetEase(Ease.OutBounce).OnComplete(() => {
            txtAddsScore.SetActive(false);
        });
    }

    /// <summary>
    /// Starting from 6, the first pass shows 5 and the last shows 0, each for one second, so the
    /// offer lasts about six seconds. After the 0 second it hides the revive panel and opens the
    /// final panel. Each second the button pulses to 2.5 and back, then settles at 2.
    /// </summary>
    IEnumerator CountDown() {
        while (countDownTime > 0)
        {
            countDownTime--;
            reviveBtn.transform.DOScale(2.5f, 0.2f).SetEase(Ease.InOutSine).SetLoops(2, LoopType.Yoyo).OnComplete(()=> {
                reviveBtn.transform.localScale = Vector3.one * 2f;
            });
            countDownTxt.text = countDownTime.ToString();
            yield return new WaitForSeconds(1);
            if (countDownTime==0)
            {
                HideRevivePanel();
                panelOver.SetActive(true);
                break;
            }
        }  
    }

    public void ShowKillInfor(string str) {
        // While a message is still showing, new ones are dropped.
        if (txtKillInfor.gameObject.activeSelf)
        {
            return;
        }
        print("Show");
        txtKillInfor.gameObject.SetActive(true);
        txtKillInfor.text = str;
        // The start position is saved so the text can be put back after rising 200 units, and the
        // scale is reset to zero for the next pop.
        var pos = txtKillInfor.transform.position ;
        txtKillInfor.transform.DOScale(1, 1).SetEase(Ease.OutBounce);
        txtKillInfor.transform.DOMoveY(txtKillInfor.transform.position.y + 200, 1).SetEase(Ease.Linear).OnComplete(()=> {
            txtKillInfor.transform.position = pos;
            txtKillInfor.transform.localScale = Vector3.zero;
            txtKillInfor.gameObject.SetActive(false);
        });
    }
}
