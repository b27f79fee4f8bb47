/*
 * Drives the start screen. Start fills in the level and experience display and the sound icon, and
 * the public methods serve as button callbacks. Opening the shop shows the panel and model camera
 * and describes the skin index returned by CreateModelList. ShowShopInfor records that index and
 * enables or disables the select button from the skin's unlock rule and the saved Prefs counters.
 * Selecting saves the recorded index, and closing the shop rebuilds the preview model on the
 * object tagged Player.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 处理开始界面的按钮点击事件
/// </summary>

public class StartUiManger : Singleton<StartUiManger>
{
    /// <summary>
    /// 商店面板对象
    ///子物体：
    /// Image： 图片
    /// infortxt： 皮肤解锁条件文本
    /// current： 皮肤当前达到条件的量文本
    /// </summary>
    public GameObject panelShop;

    /// <summary>
    /// 选择皮肤按钮
    /// 子物体：
    ///     Text: 按钮文字
    /// </summary>
    public GameObject modelSelectBtn;

    /// <summary>
    /// 商店相机对象
    /// </summary>
    public GameObject modelCamera;

    /// <summary>
    /// 声音开关按钮
    /// 子物体：
    ///   Image/On:  声音开启图片
    ///   Image/Off： 声音关闭图片
    /// </summary>
    public GameObject soundBtn;

    /// <summary>
    /// 商店玩法提示文本对象
    /// </summary>
    public Text shopTxtInfor;

    /// <summary>
    /// 解锁条件满足情况文本对象
    /// </summary>
    public Text shopTxtCurrent;

    /// <summary>
    /// 玩家当前的等级文本对象
    /// </summary>
    public Text txtLevel;

    /// <summary>
    /// 玩家当前的经验值文本对象
    /// </summary>
    public Text txtExp;

    /// <summary>
    /// 经验条图片对象
    /// </summary>
    public Image expImage;

    /// <summary>
    /// 记录当前选中角色的id
    /// </summary>
    private int currentModelIndex;

    // Start is called before the first frame update
    void Start()
    {
        //初始化
        SetLevelTxt();
        SetSoundBtnImg();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 设置等级与经验值
    /// </summary>
    void SetLevelTxt()
    {
        // Experience needed is Level * 10. For example, at level 3 with 12 exp the text reads "12
        // / 30" and the bar fills to 0.4.
        txtLevel.text = LocalizationManager.GetInstance.GetValue("Level")+" "+Prefs.Level;
        txtExp.text = Prefs.Exp + " / " + Prefs.Level*10;
        // The float cast keeps the division from truncating to 0 whenever Exp is below the
        // threshold.
        expImage.fillAmount = (float)Prefs.Exp / (Prefs.Level * 10);
    }

    /// <summary>
    /// 单击声音按钮事件
    /// </summary>
    public void SoundBtnClick()
    {
        // The saved flag is toggled first, so the icon refresh and SoundManager.SetMusic both see
        // the new value.
        Prefs.SoundOn = !Prefs.SoundOn;

        SetSoundBtnImg();        

        Singleton<SoundManager>.Instance.SetMusic();
    }

    /// <summary>
    /// 设置声音按钮样式
    /// </summary>
    private void SetSoundBtnImg()
    {
        // Exactly one of the On and Off images is active, matching Prefs.SoundOn. Both are looked
        // up under Image/Image on every call.
        soundBtn.transform.Find("Image/Image/On").gameObject.SetActive(Prefs.SoundOn);
        soundBtn.transform.Find("Image/Image/Off").gameObject.SetActive(!Prefs.SoundOn);
    }

    /// <summary>
    /// 显示商店面板
    /// </summary>
    public void ShowPanelShop()
    {
        // The model camera is switched on together with the panel, and HidePanelShop switches both
        // off again.
        panelShop.SetActive(true);
        modelCamera.SetActive(true);

        // GetPlayerPrefab receives the model camera's transform and returns a skin index, which
        // the shop texts then describe.
        ShowShopInfor(Singleton<CreateModelList>.Instance.GetPlayerPrefab(modelCamera.transform));
    }

    /// <summary>
    /// 隐藏商店面板
    /// </summary>
    public void HidePanelShop()
    {
        panelShop.SetActive(false);
        modelCamera.SetActive(false);
        // This needs an active object tagged Player that carries SetPlayerModel. SetModel rebuilds
        // its model from the index saved last.
        GameObject.FindWithTag("Player").GetComponent<SetPlayerModel>().SetModel();
    }

    /// <summary>
    /// 查看皮肤未解锁原因
    /// </summary>
    /// <param name="index"></param>
    public void ShowShopInfor(int index)
    {
        // index must be valid for Config.playerPrefabs. It is kept in currentModelIndex so that
        // the select button saves the skin last shown.
        var prefab = Singleton<Config>.Instance.playerPrefabs[index];
        currentModelIndex = index;

        // Each unlock rule compares one saved counter with unlockCount. Below it, the texts show
        // the requirement and progress, and the button is disabled and labelled locked. At or
        // above it, the texts are cleared and the button reads Select.
        switch (prefab.type)
        {
            // Default skins are always selectable.
            case UnlockType.Defualt:
                shopTxtInfor.text = "";
                shopTxtCurrent.text = "";
                modelSelectBtn.GetComponent<Button>().interactable = true;
                modelSelectBtn.GetComponentInChildren<Text>().text = LocalizationManager.GetInstance.GetValue("Select");
                break;
            case UnlockType.GameCount:
                // For example, unlockCount 5 with GameCount 3 shows "3 / 5" and a locked button.
                // The skin unlocks at 5 games, because the test is strictly less-than.
                if (Prefs.GameCount< prefab.unlockCount)
                {
                    // The text is the localized label, the count and the localized Unlock word,
                    // separated by spaces.
                    shopTxtInfor.text = LocalizationManager.GetInstance.GetValue("GameCount") + " " + prefab.unlockCount + " " + LocalizationManager.GetInstance.GetValue("Unlock");
                    shopTxtCurrent.text = Prefs.GameCount + " / " + prefab.unlockCount;
                    modelSelectBtn.GetComponent<Button>().interactable = false;
                    modelSelectBtn.GetComponentInChildren<Text>().text = LocalizationManager.GetInstance.GetValue("locked");
                }
                else
                {
                    shopTxtInfor.text = "";
                    shopTxtCurrent.text = "";
                    modelSelectBtn.GetComponent<Button>().interactable = true;
                    modelSelectBtn.GetComponentInChildren<Text>().text = LocalizationManager.GetInstance.GetValue("Select");
                }
                break;
            case UnlockType.KillNumber:
                if (Prefs.KillNumber < prefab.unlockCount)
                {
                    shopTxtInfor.text = LocalizationManager.GetInstance.GetValue("KillNumber") + " " + prefab.unlockCount + " " + LocalizationManager.GetInstance.GetValue("Unlock");
                    shopTxtCurrent.text = Prefs.KillNumber + " / " + prefab.unlockCount;
                    modelSelectBtn.GetComponent<Button>().interactable = false;
                    modelSelectBtn.GetComponentInChildren<Text>().text = LocalizationManager.GetInstance.GetValue("locked");
                }
                else
                {
                    shopTxtInfor.text = "";
                    shopTxtCurrent.text = "";
                    modelSelectBtn.GetComponent<Button>().interactable = true;
                    modelSelectBtn.GetComponentInChildren<Text>().text = LocalizationManager.GetInstance.GetValue("Select");
                }
                break;
            case UnlockType.Level:
                if (Prefs.Level < prefab.unlockCount)
                {
                    shopTxtInfor.text = LocalizationManager.GetInstance.GetValue("Level") + " " + prefab.unlockCount + " " + LocalizationManager.GetInstance.GetValue("Unlock");
                    shopTxtCurrent.text = Prefs.Level + " / " + prefab.unlockCount;
                    modelSelectBtn.GetComponent<Button>().interactable = false;
                    modelSelectBtn.GetComponentInChildren<Text>().text = LocalizationManager.GetInstance.GetValue("locked");
                }
                else
                {
                    shopTxtInfor.text = "";
                    shopTxtCurrent.text = "";
                    modelSelectBtn.GetComponent<Button>().interactable = true;
                    modelSelectBtn.GetComponentInChildren<Text>().text = LocalizationManager.GetInstance.GetValue("Select");
                }
                break;
            case UnlockType.ReviveCount:
                if (Prefs.ReviveCount < prefab.unlockCount)
                {
                    shopTxtInfor.text = LocalizationManager.GetInstance.GetValue("ReviveCount") + " " + prefab.unlockCount + " " + LocalizationManager.GetInstance.GetValue("Unlock");
                    shopTxtCurrent.text = Prefs.ReviveCount + " / " + prefab.unlockCount;
                    modelSelectBtn.GetComponent<Button>().interactable = false;
                    modelSelectBtn.GetComponentInChildren<Text>().text = LocalizationManager.GetInstance.GetValue("locked");
                }
                else
                {
                    shopTxtInfor.text = "";
                    shopTxtCurrent.text = "";
                    modelSelectBtn.GetComponent<Button>().interactable = true;
                    modelSelectBtn.GetComponentInChildren<Text>().text = LocalizationManager.GetInstance.GetValue("Select");
                }
                break;
            case UnlockType.WinCount:
                if (Prefs.WinCount < prefab.unlockCount)
                {
                    shopTxtInfor.text = LocalizationManager.GetInstance.GetValue("WinCount") + " " + prefab.unlockCount + " " + LocalizationManager.GetInstance.GetValue("Unlock");
                    shopTxtCurrent.text = Prefs.WinCount + " / " + prefab.unlockCount;
                    modelSelectBtn.GetComponent<Button>().interactable = false;
                    modelSelectBtn.GetComponentInChildren<Text>().text = LocalizationManager.GetInstance.GetValue("locked");
                }
                else
                {
                    shopTxtInfor.text = "";
                    shopTxtCurrent.text = "";
                    modelSelectBtn.GetComponent<Button>().interactable = true;
                    modelSelectBtn.GetComponentInChildren<Text>().text = LocalizationManager.GetInstance.GetValue("Select");
                }
                break;
            // An unlisted type leaves the texts and button as the previous call set them.
            default:
                break;
        }
    }

    /// <summary>
    /// 玩家皮肤面板选择按钮点中回调
    /// </summary>
    public void OnPlayerMdSltClk()
    {
        // Saves the index ShowShopInfor recorded last. For locked skins, that method has disabled
        // this button.
        Prefs.PlayerModelIndex = currentModelIndex;
    }

    /// <summary>
    /// 点击开始游戏按钮回调
    /// </summary>
    public void OnStartGameclk()
    {
        Singleton<GameManager>.Instance.StartGame();
    }
}
