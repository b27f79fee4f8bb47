/*
 * Plays the game's features from the start screen through a match to its end by typed commands,
 * and checks UI text, saved prefs, transforms and captured console output. Each test inherits from
 * GameTests a fresh boot, a new temporary prefs file and random seed 7. Helpers such as
 * StartStillMatch, Kill and Fall reach a state by moving transforms and letting simulated time
 * pass. Some tests change saved prefs and then call Program.Boot again so the start screen reads
 * them. Lines tagged [audio] and [ad] in the captured output are how sound and ad calls are
 * checked.
 */
using System;
using System.Linq;
using AdSdk;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each job the game offers.
/// </summary>
public class JobTests : GameTests
{
    [Fact]
    public void StartScreenShowsSavedLevelAndExp()
    {
        // Level 3 needs 3 × 10 = 30 exp, so 12 saved exp shows as "12 / 30" and fills the bar to
        // 12 / 30 = 0.4.
        PlayerPrefs.SetInt("PlayerLevel", 3);
        Prefs.Exp = 12;
        // The constructor booted before these values were saved, so a second boot is needed for
        // the screen to show them.
        Program.Boot();
        Assert.Equal("Level 3", TextOf("TxtLevel"));
        Assert.Equal("12 / 30", TextOf("TxtExp"));
        Assert.Equal(0.4f, Get<Image>("ExpBar").fillAmount, 3);
    }

    [Fact]
    public void SoundButtonFlipsTheSettingIconsAndSources()
    {
        var sound = Singleton<SoundManager>.Instance;
        // Sound starts on, so the first click turns it off, swaps the On icon for Off and disables
        // both audio sources.
        Run("click SoundBtn");
        Assert.False(Prefs.SoundOn);
        Assert.Null(GameObject.Find("On"));
        Assert.NotNull(GameObject.Find("Off"));
        Assert.False(sound.sound.enabled || sound.bgMusic.enabled);

        // Only the click that turns sound back on is captured, and its output holds the button
        // sound.
        string output = Capture("click SoundBtn");
        Assert.True(Prefs.SoundOn && sound.sound.enabled && sound.bgMusic.enabled);
        Assert.Contains("[audio] SoundBtn: button", output);
        // A reboot with sound on starts the start-screen music, logged as startBg.
        Assert.Contains("[audio] BgMusic: startBg", Capture(Program.Boot));
    }

    [Fact]
    public void TypedNameIsSavedAndShownOverTheHuman()
    {
        Assert.Equal("Player", Get<InputField>("InputName").text);
        // The typed name keeps its inner space. Starting the match saves it to prefs.
        Run("type InputName Big Bob", "click StartBtn", "wait 1");
        Assert.Equal("Big Bob", Prefs.PlayerName);
        // The first label under PanelFollow is the human's. Labels follow playerList order, as the
        // loop at the end of the next match test shows.
        var label = GameObject.Find("PanelFollow").transform.GetChild(0);
        Assert.Equal("Big Bob", label.gameObject.GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void ShopShowsConditionsAndSavesAnUnlockedSkin()
    {
        // The game count is saved before the boot so the shop reads it. With it, Skin1 can be
        // selected further down.
        Prefs.GameCount = 1;
        Program.Boot();
        Run("click ShopBtn");
        // The object named Text is read as the select button's label. It switches between Select
        // and Locked with the chosen skin.
        Assert.Equal("Select", TextOf("Text"));
        Run("click Skin2");
        Assert.Equal("Kills 3 to unlock", TextOf("ShopInfor"));
        Assert.Equal("0 / 3", TextOf("ShopCurrent"));
        Assert.False(Get<Button>("SelectBtn").interactable);
        Assert.Equal("Locked", TextOf("Text"));
        // Clicking the locked button leaves the saved skin at index 0.
        Run("click SelectBtn");
        Assert.Equal(0, Prefs.PlayerModelIndex);

        // After the shop closes and a short wait, the preview holds a clone of Model1.
        Run("click Skin1", "click SelectBtn", "click CloseBtn", "wait 0.1");
        Assert.Equal(1, Prefs.PlayerModelIndex);
        Assert.Equal("Model1(Clone)", GameObject.Find("PlayerPreview").transform.GetChild(0).name);

        var list = Singleton<CreateModelList>.Instance;
        // A bare transform at x 106.5 is passed as the camera. Index 3 is the model chosen for
        // that position, and GetNearModel returns that model's position.
        var camera = new GameObject("Near").transform;
        camera.position = new Vector3(106.5f, 0, 0);
        Assert.Equal(3, list.GetPlayerPrefab(camera));
        Assert.Equal(list.models[3].transform.position, list.GetNearModel(camera));
    }

    [Fact]
    public void StartButtonLoadsTheMatchWithItsMusic()
    {
        // Clicking Start swaps scenes: the match's PlayerManager exists, the start button is gone
        // and the match music is logged as gameBg.
        string output = Capture("click StartBtn");
        Assert.Contains("[audio] BgMusic: gameBg", output);
        Assert.NotNull(GameObject.Find("PlayerManager"));
        Assert.Null(GameObject.Find("StartBtn"));
    }

    [Fact]
    public void MatchSetsUpPlayersLabelsFlightCameraCoastAndObstacles()
    {
        // Skin index 4 puts a Model4 clone under the human.
        Prefs.PlayerModelIndex = 4;
        Run("click StartBtn", "wait 0.1");
        Assert.Equal(0, Human.transform.position.x, 3);
        Assert.NotNull(Human.transform.Find("Model4(Clone)"));
        // At 1.6 s the human is still in the air above y 3, playing its entry animation.
        Run("wait 1.5");
        Assert.True(Human.transform.position.y > 3 && Human.GetComponent<HumanPlayer>().isInAnim);

        // Move speed 0 keeps players where they land, so by 9.1 s all six have finished animating
        // and stand near y 0.5.
        Singleton<Config>.Instance.PlayerMoveSpeed = 0;
        Run("wait 7.5");
        Assert.Equal(6, Players.playerList.Count);
        Assert.All(Players.playerList, p => Assert.False(p.GetComponent<BasePlayer>().isInAnim));
        Assert.Equal(0.5f, Human.transform.position.y, 1);
        Assert.Null(GameObject.Find("Mask"));
        var camera = Singleton<CameraManager>.Instance.MainCamera;
        Assert.True(camera.activeSelf && !Singleton<CameraManager>.Instance.AnimaCamera.activeSelf);
        var labels = GameObject.Find("PanelFollow").transform;
        // There is one label per player. The five bot labels carry five different names.
        Assert.Equal(6, labels.childCount);
        Assert.Equal(5, Enumerable.Range(1, 5).Select(i => labels.GetChild(i).gameObject.GetComponentInChildren<Text>().text).Distinct().Count());
        for (int i = 0; i < 6; i++)
        {
            var target = Players.playerList[i].transform.Find("namePoint").position;
            // Each label sits 6 screen pixels left of where its player's namePoint projects, e.g.
            // a namePoint at screen x 400 gives a label at x 394.
            Assert.Equal(camera.GetComponent<Camera>().WorldToScreenPoint(target).x - 6, labels.GetChild(i).position.x, 2);
        }

        // The camera keeps its x offset from the human after the human moves 2 units. This is
        // checked after one short step.
        var offset = camera.transform.position - Human.transform.position;
        Human.transform.position = Human.transform.position + new Vector3(2, 0, 0);
        Run("wait 0.05");
        Assert.Equal(offset.x, (camera.transform.position - Human.transform.position).x, 3);
        Assert.True(Singleton<FieldManager>.Instance.coastParent.transform.position.y < 0);
        Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<RandomObstacle>());
        // Every obstacle spot has exactly one spawned child.
        Assert.All(UnityEngine.Object.FindObjectsOfType<RandomObstacle>(), spot => Assert.Equal(1, spot.transform.childCount));
    }

    [Fact]
    public void HumanMovesForwardAndTurnsToTheDrag()
    {
        // The 300-pixel drag is made before landing, and the human turns to face yaw 180.
        Run("click StartBtn", "wait 2", "drag 300 0 0.2");
        Assert.Equal(180, Human.transform.eulerAngles.y, 1);
        Run("wait 2.5");
        for (int i = 0; i < Bots.Length; i++)
        {
            // Flagging each bot as animating and parking it at x -10 (z -10, -7, -4, -1 and 2)
            // keeps the bots out of the human's path.
            Bots[i].GetComponent<AutoPlayer>().isInAnim = true;
            Bots[i].transform.position = new Vector3(-10, 0.5f, -10 + 3 * i);
        }
        Vector3 before = Human.transform.position;
        Run("wait 0.5");
        // Facing yaw 180, forward is -z, so in 0.5 s z drops by 3 × 1.1 × 0.5 = 1.65 units.
        Assert.Equal(before.z - 3 * 1.1f * 0.5f, Human.transform.position.z, 1);
        before = Human.transform.position;
        Run("drag 300 0 0.5");
        // A second drag turns the human to yaw 90, so it gains x. z still ends lower than before
        // the drag.
        Assert.Equal(90, Human.transform.eulerAngles.y, 1);
        Assert.True(Human.transform.position.x > before.x + 1);
        Assert.True(Human.transform.position.z < before.z);

        // With game over set, the human no longer moves at all.
        Singleton<GameManager>.Instance.isGameOver = true;
        before = Human.transform.position;
        Run("wait 0.5");
        Assert.Equal(before, Human.transform.position);
    }

    [Fact]
    public void BotsTurnBackAtAnEdgeAndStayUpright()
    {
        StartStillMatch();
        Run("wait 4");
        var bot = Bots[0];
        // The bot is placed at x 11, facing +x with a 20 degree tilt. One step later it is level
        // again and no longer heads in +x.
        bot.transform.position = new Vector3(11, 0.5f, 0);
        bot.transform.eulerAngles = new Vector3(20, 90, 0);
        Run("wait 0.02");
        Assert.Equal(0, bot.transform.eulerAngles.x, 3);
        Assert.True(bot.transform.forward.x < 0.01f);
    }

    [Fact]
    public void BumpKnocksBackWithFirePulsesAndPlaysTheBumpSound()
    {
        StartStillMatch();
        var bot = Bots[0];
        // Yaw 270 faces the bot toward -x, at the human 0.6 units away.
        bot.transform.eulerAngles = new Vector3(0, 270, 0);
        bot.transform.position = Human.transform.position + new Vector3(0.6f, 0, 0);
        string output = Capture("wait 0.05");
        Assert.Contains("[audio] Sound: bump", output);
        // The bump scales both players up, lights the fire only on the human and gives both bodies
        // an x velocity below -3.
        Assert.True(Human.transform.localScale.x > 1 && bot.transform.localScale.x > 1);
        Assert.True(Human.transform.Find("fire").gameObject.activeSelf);
        Assert.False(bot.transform.Find("fire").gameObject.activeSelf);
        Assert.True(Human.GetComponent<Rigidbody>().velocity.x < -3);
        Assert.True(bot.GetComponent<Rigidbody>().velocity.x < -3);
        // Half a second later the fire is off, the human is still and its scale is back to 1.
        Run("wait 0.5");
        Assert.False(Human.transform.Find("fire").gameObject.activeSelf);
        Assert.Equal(0, Human.GetComponent<Rigidbody>().velocity.magnitude, 3);
        Assert.Equal(1, Human.transform.localScale.x, 3);
    }

    [Fact]
    public void HumansKillsCountGrowPopUpStreakAndWidenTheView()
    {
        StartStillMatch();
        var bot = Bots[0];
        // A killed bot is marked Dead, taken out of playerList and credited to the human's score
        // and kill counter, and a popup appears.
        Kill(bot);
        Assert.Equal(PlayerState.Dead, bot.GetComponent<AutoPlayer>().playerState);
        Assert.DoesNotContain(bot, Players.playerList);
        Assert.Equal(1, Human.GetComponent<HumanPlayer>().score);
        Assert.Equal("1", TextOf("KillNum"));
        Assert.NotNull(GameObject.Find("AddScore"));
        Run("wait 1");
        // One second later the bot is destroyed, so it compares equal to null, while one kill has
        // grown the human to scale 1.2 and the view to 70.
        Assert.True(bot == null);
        Assert.Equal(1.2f, Human.transform.localScale.x, 3);
        Assert.Equal(70, Singleton<CameraManager>.Instance.MainCamera.GetComponent<Camera>().fieldOfView, 3);

        Kill(Bots[0]);
        // The second kill shows the streak message.
        Assert.Equal("Double Kill", TextOf("KillInfor"));
        Run("wait 1", "key A", "wait 0.5");
        Assert.Equal(90, Singleton<CameraManager>.Instance.MainCamera.GetComponent<Camera>().fieldOfView, 3);
    }

    /// <summary>
    /// Child 143 is the last tile. By 1.5 s it shows a colour other than white.
    /// </summary>
    [Fact]
    public void TilesFlashAndSinkFromTheLastEverySevenSeconds()
    {
        StartStillMatch();
        var ground = Singleton<FieldManager>.Instance.fields[0].groundParent.transform;
        Run("wait 1.5");
        var last = ground.GetChild(143);
        Assert.NotEqual(Color.white, last.GetComponent<MeshRenderer>().materials[0].color);
        // By 7.5 s the last tile has sunk to -20 while tile 142 is still at -0.5. By 15 s tile 142
        // has sunk too, one tile per seven seconds.
        Run("wait 6");
        Assert.Equal(-20, last.position.y, 3);
        Assert.Equal(-0.5f, ground.GetChild(142).position.y, 3);
        Run("wait 7.5");
        Assert.Equal(-20, ground.GetChild(142).position.y, 3);
    }

    [Fact]
    public void LastOneStandingWinsAndAFallenHumanLoses()
    {
        StartStillMatch();
        foreach (var bot in Bots)
        {
            Kill(bot);
        }
        // Killing every bot does not show the over panel at once. It appears within 0.5 s.
        Assert.False(Ui.panelOver.activeSelf);
        Run("wait 0.5");
        Assert.Equal("Victory", TextOf("TxtTitle"));
        Assert.Equal("1", TextOf("TxtRank"));
        // Rank 1 earns 10 exp. The second match gives rank 5 and 6 exp, so both fit 11 minus the
        // rank, with no extra exp for kills.
        Assert.Equal("5", TextOf("TxtKillNum"));
        Assert.Equal("10", TextOf("TxtExp"));
        Assert.Equal("1", TextOf("TxtLevel"));

        Program.Boot();
        StartStillMatch();
        Kill(Bots[0]);
        Fall(Human);
        Assert.Equal("Defeated", Ui.txtTitle.text);
        // After one bot dies and the human falls, five players remain, so the human ranks 5th.
        Assert.Equal("5", Ui.txtRank.text);
        Assert.Equal("6", Ui.txtExp.text);
        // The revive countdown starts at 5 and reads 2 after 3.1 s.
        Assert.Equal("5", TextOf("CountDown"));
        Run("wait 3.1");
        Assert.Equal("2", TextOf("CountDown"));
    }

    [Fact]
    public void ContinueShowsTheVideoAndRevivesTheHuman()
    {
        StartStillMatch();
        Fall(Human);
        // Continue plays the reward video. The human comes back at the reborn point's x, in game
        // and in playerList, with both panels closed.
        string output = Capture("click ContinueBtn", "wait 0.05");
        Assert.Contains("[ad] Show_Incentive_video", output);
        var rebornPoint = Singleton<FieldManager>.Instance.humanPlayerRebornPoint.transform.position;
        Assert.Equal(rebornPoint.x, Human.transform.position.x, 3);
        Assert.Equal(PlayerState.InGame, Human.GetComponent<HumanPlayer>().playerState);
        Assert.Contains(Human, Players.playerList);
        Assert.Null(GameObject.Find("RevivePanel"));
        Assert.Null(GameObject.Find("PanelOver"));
        Assert.Equal(1, Prefs.ReviveCount);
        var camera = Singleton<CameraManager>.Instance.MainCamera.transform;
        var offset = camera.position - Human.transform.position;
        Human.transform.position = Human.transform.position + new Vector3(1, 0, 0);
        Run("wait 0.05");
        // The camera follows the revived human with the same x offset as before.
        Assert.Equal(offset.x, (camera.position - Human.transform.position).x, 3);

        // After one revive, a second fall goes straight to the over panel.
        Fall(Human);
        Assert.Null(GameObject.Find("RevivePanel"));
        Assert.NotNull(GameObject.Find("PanelOver"));
    }

    [Fact]
    public void RestartSavesProgressThatSurvivesARestartAndUnlocksSkins()
    {
        // 6 saved exp plus the 10 a win earns is 16, which passes level 1's 10. The result is
        // level 2 with 6 of 20.
        Prefs.Exp = 6;
        StartStillMatch();
        foreach (var bot in Bots)
        {
            Kill(bot);
        }
        Run("wait 0.5");
        // Restarting after the win logs an interstitial, a banner and the start music, and returns
        // to the start screen.
        string output = Capture("click RestartBtn");
        Assert.Contains("[ad] Show_Interstitial", output);
        Assert.Contains("[ad] Show_Banner", output);
        Assert.Contains("[audio] BgMusic: startBg", output);
        Assert.NotNull(GameObject.Find("StartBtn"));

        Program.Boot();
        // The reboot shows that the game, the win and all 5 kills were saved.
        Assert.Equal(1, Prefs.GameCount);
        Assert.Equal(1, Prefs.WinCount);
        Assert.Equal(5, Prefs.KillNumber);
        Assert.Equal("Level 2", TextOf("TxtLevel"));
        Assert.Equal("6 / 20", TextOf("TxtExp"));
        Run("click ShopBtn", "click Skin1");
        Assert.True(Get<Button>("SelectBtn").interactable);
    }

    [Fact]
    public void SystemLanguagePicksTheTextFile()
    {
        // LANG is changed only around the call. The constructor restores en_US for the other
        // tests.
        Environment.SetEnvironmentVariable("LANG", "ja_JP.UTF-8");
        Assert.Equal("Japanese", LocalizationManager.GetLanguage());
        Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
        // language is static and shared. It is set only while the Chinese manager loads, then
        // restored.
        string language = LocalizationManager.language;
        LocalizationManager.language = "Chinese";
        Assert.Equal("胜利", new LocalizationManager().GetValue("Victory"));
        LocalizationManager.language = language;

        StartStillMatch();
        Fall(Human);
        // Six seconds after the fall the over panel shows its captions in English.
        Run("wait 6");
        Assert.Equal("Kills", TextOf("KillCaption"));
        Assert.Null(LocalizationManager.GetInstance.GetValue("Missing"));
    }

    [Fact]
    public void AdsAreSetUpOnceThenReachTheSdkAndKeepTheirHandlers()
    {
        // Substring(5) cuts off the "[ad] " prefix. The SDK is initialised in this order within
        // the first 1.5 s.
        string output = Capture(Program.Boot) + Capture("wait 1.5");
        Assert.Equal(new[] { "Init YOUR_APP_ID YOUR_BANNER_ID YOUR_INCENTIVE_VIDEO_ID YOUR_INTERSTITIAL_ID YOUR_OPEN_SCREEN_ID YOUR_NATIVE_ID",
            "Init_Banner", "Init_Native", "Init_Incentive_video GameManager", "Init_Interstitial" },
            output.Split('\n').Where(l => l.StartsWith("[ad]")).Select(l => l.Substring(5)));
        // Reloading the first scene makes no further ad calls and leaves a single AdmobInterface.
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        Assert.DoesNotContain("[ad]", Capture("wait 2"));
        Assert.Single(UnityEngine.Object.FindObjectsOfType<AdmobInterface>());

        var ads = AdmobInterface.instance;
        ads.ShowBanner();
        Assert.True(AdActivity.current.bannerShowing);
        ads.RemoveBanner();
        Assert.False(AdActivity.current.bannerShowing);
        // ShowRect also marks the banner as showing.
        ads.ShowRect();
        Assert.True(AdActivity.current.bannerShowing);
        ads.adTest4399.ShowNative();
        Assert.True(AdActivity.current.nativeShowing);
        ads.adTest4399.HidNative();
        Assert.False(AdActivity.current.nativeShowing);
        Assert.Contains("[ad] Show_Interstitial", Capture(() => ads.ShowInterstitialIE()));

        Action completed = () => { };
        Action failed = () => { };
        // The registered reward and full-screen handlers are kept as the same delegate objects.
        ads.RegisterEvent(completed, failed);
        Assert.Same(completed, ads.OnCompletedRewardVideo);
        Assert.Same(failed, ads.OnFailedRewardVideo);
        ads.RegisterEventFullScreen(completed, failed);
        Assert.Same(completed, ads.OnCompletedFullScreen);
    }

    [Fact]
    public void PreviewTurnsEveryFrameAndGroundKeepsItsSize()
    {
        var preview = GameObject.Find("PlayerPreview").transform;
        float y = preview.eulerAngles.y;
        Run("wait 0.1");
        // The preview turns 6 degrees in 0.1 s.
        Assert.Equal(y + 6, preview.eulerAngles.y, 2);

        StartStillMatch();
        // After the match starts, the ground keeps scale one and the water object has its chunk
        // component.
        Assert.Equal(Vector3.one, GameObject.Find("Ground").transform.localScale);
        Assert.NotNull(Get<LPWWaterChunk>("Water"));
    }
}
