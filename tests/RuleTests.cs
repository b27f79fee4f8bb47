/*
 * Checks the rules the feature tests rely on: exp and level arithmetic, skin locking, exp by rank,
 * kill messages, localization file parsing and language choice, random names, game over running
 * once, the revive countdown, the tile-breaking floor, the cap on widening the view, muted sound
 * and the ad bridge before it starts. Most tests reach a state with the GameTests helpers. They
 * then call a game method directly or set a field such as minCount or fieldOfView first, so the
 * boundary is met quickly.
 */
using System;
using System.IO;
using System.Linq;
using AdSdk;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests : GameTests
{
    [Fact]
    public void ExpLevelsUpAtLevelTimesTenOneLevelPerAssignment()
    {
        // 9 exp is below level 1's 10, so the level stays 1.
        Prefs.Exp = 9;
        Assert.Equal(1, Prefs.Level);
        // 35 passes 10 once, giving level 2 and 25 exp. 25 is above level 2's 20, yet no second
        // level is gained from one assignment.
        Prefs.Exp = 35;
        Assert.Equal(2, Prefs.Level);
        Assert.Equal(25, Prefs.Exp);
    }

    [Fact]
    public void SkinIsLockedBelowUnlockCountAndOpenAtIt()
    {
        Prefs.KillNumber = 2;
        Program.Boot();
        Run("click ShopBtn", "click Skin2");
        Assert.Equal("Locked", TextOf("Text"));
        var models = Singleton<CreateModelList>.Instance.models;
        // A locked shop model is tinted (red 0.3) on its instance material only. The prefab's
        // shared material stays white.
        Assert.Equal(0.3f, models[2].GetComponent<SkinnedMeshRenderer>().materials[0].color.r, 3);
        Assert.Equal(Color.white, models[0].GetComponent<SkinnedMeshRenderer>().materials[0].color);
        Assert.Equal(Color.white, Singleton<Config>.Instance.playerPrefabs[2].prefab.GetComponent<SkinnedMeshRenderer>().sharedMaterials[0].color);

        // At exactly 3 kills the skin is open, and both info lines are empty.
        Prefs.KillNumber = 3;
        Program.Boot();
        Run("click ShopBtn", "click Skin2");
        Assert.Equal("", TextOf("ShopInfor"));
        Assert.Equal("", TextOf("ShopCurrent"));
        Assert.True(Get<Button>("SelectBtn").interactable);
        Assert.Equal("Select", TextOf("Text"));
        Assert.Equal(Color.white, Singleton<CreateModelList>.Instance.models[2].GetComponent<SkinnedMeshRenderer>().materials[0].color);
    }

    [Fact]
    public void RankPastTenGivesOneExpAndALossSavesNoWin()
    {
        StartStillMatch();
        for (int i = 0; i < 10; i++)
        {
            // Ten extra players make sixteen, so the human's fall ranks 16th and earns only 1 exp.
            Players.playerList.Add(new GameObject("Other").AddComponent<AutoPlayer>().gameObject);
        }
        Fall(Human);
        Assert.Equal("16", Ui.txtRank.text);
        Assert.Equal("1", Ui.txtExp.text);
        // A lost match saves the game but no win, the 1 exp and no kills.
        Run("wait 6", "click RestartBtn");
        Assert.Equal(1, Prefs.GameCount);
        Assert.Equal(0, Prefs.WinCount);
        Assert.Equal(1, Prefs.Exp);
        Assert.Equal(0, Prefs.KillNumber);
    }

    [Fact]
    public void KillMessageStartsAtTwoKillsAndStopsAtEight()
    {
        StartStillMatch();
        var human = Human.GetComponent<HumanPlayer>();
        // One kill shows no message. A score of 9 still shows the top one.
        human.score = 1;
        human.SetKillInforTxt();
        Assert.False(Ui.txtKillInfor.gameObject.activeSelf);
        human.score = 9;
        human.SetKillInforTxt();
        Assert.Equal("Legendary", TextOf("KillInfor"));
    }

    [Fact]
    public void LocalizationSkipsLinesWithoutEqualsAndMapsLanguages()
    {
        // The manager reads the file when it is built, so language can be restored straight after.
        File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Test.txt"), "a=1\nno equals\nb=2=3\n");
        string language = LocalizationManager.language;
        LocalizationManager.language = "Test";
        var manager = new LocalizationManager();
        LocalizationManager.language = language;
        // "no equals" is skipped, and in "b=2=3" the value ends at the second equals sign.
        Assert.Equal("1", manager.GetValue("a"));
        Assert.Equal("2", manager.GetValue("b"));
        Assert.Null(manager.GetValue("no equals"));

        // Only zh_CN maps to Chinese. zh_TW, like any unmatched locale, maps to English.
        foreach (var (lang, file) in new[] { ("zh_CN.UTF-8", "Chinese"), ("zh_TW.UTF-8", "English"), ("ja_JP.UTF-8", "Japanese"), ("fr_FR.UTF-8", "English") })
        {
            Environment.SetEnvironmentVariable("LANG", lang);
            Assert.Equal(file, LocalizationManager.GetLanguage());
        }
        Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
    }

    [Fact]
    public void NameListGivesEachListedNameOnce()
    {
        Run("click StartBtn");
        var names = Singleton<NameList>.Instance;
        var listed = names.nameList.OrderBy(n => n).ToList();
        // Drawing as many names as are listed returns each once and empties the list. Alan is
        // listed twice, so it comes back twice.
        var given = listed.Select(n => names.GetRandomName()).OrderBy(n => n).ToList();
        Assert.Equal(listed, given);
        Assert.Empty(names.nameList);
        Assert.Equal(2, given.Count(n => n == "Alan"));
    }

    [Fact]
    public void GameOverRunsOnceALife()
    {
        StartStillMatch();
        Fall(Human);
        // Rank stays 6 after a player is removed and SetGameOver is called again, because the
        // second call does not recompute it.
        Players.playerList.RemoveAt(0);
        Singleton<GameManager>.Instance.SetGameOver();
        Assert.Equal("6", Ui.txtRank.text);
    }

    [Fact]
    public void CountdownEndsInTheOverPanel()
    {
        StartStillMatch();
        Fall(Human);
        // When the countdown reaches 0, the revive panel is replaced by the over panel.
        Run("wait 6");
        Assert.False(Ui.revivePanel.activeSelf);
        Assert.True(Ui.panelOver.activeSelf);
        Assert.Equal("0", Ui.countDownTxt.text);
    }

    [Fact]
    public void FieldStopsBreakingBelowMinCount()
    {
        StartStillMatch();
        var field = Singleton<FieldManager>.Instance.fields[0];
        // With minCount 143 only the last tile breaks in 22 s, though by the seven-second pace
        // tile 142 would otherwise have sunk by 15 s.
        field.minCount = 143;
        Run("wait 22");
        Assert.Equal(-20, field.groundParent.transform.GetChild(143).position.y, 3);
        Assert.Equal(-0.5f, field.groundParent.transform.GetChild(142).position.y, 3);
    }

    [Fact]
    public void ViewStopsWideningPastOneHundredSixty()
    {
        StartStillMatch();
        var camera = Singleton<CameraManager>.Instance.MainCamera.GetComponent<Camera>();
        // 155 is at or below 160, so A widens the view by 10 to 165. At 165 a second press changes
        // nothing.
        camera.fieldOfView = 155;
        Run("key A", "wait 0.6");
        Assert.Equal(165, camera.fieldOfView, 3);
        Run("key A", "wait 0.6");
        Assert.Equal(165, camera.fieldOfView, 3);
    }

    [Fact]
    public void NothingPlaysFromTheSoundManagerWithSoundOff()
    {
        Run("click SoundBtn");
        Singleton<Config>.Instance.PlayerMoveSpeed = 0;
        // The bump still happens (the human scales up), yet neither the bump nor the music is
        // logged, even after a reboot.
        string output = Capture("click StartBtn", "wait 9") + Capture(() => Bump(Bots[0]));
        Assert.True(Human.transform.localScale.x > 1);
        output += Capture(Program.Boot);
        Assert.DoesNotContain("BgMusic", output);
        Assert.DoesNotContain("Sound:", output);
    }

    [Fact]
    public void AdBridgeWaitsForStartAndVideoCallbackNeedsAShow()
    {
        var ads = new GameObject("Ads").AddComponent<AdTest4399>();
        // A fresh AdTest4399 whose Start has not run logs nothing for ShowBanner and leaves the
        // banner hidden.
        Assert.DoesNotContain("[ad]", Capture(() => ads.ShowBanner()));
        Assert.False(AdActivity.current.bannerShowing);
        // Calling TestBackCall through AdmobInterface.instance with no video shown is expected to
        // throw NullReferenceException.
        Assert.Throws<NullReferenceException>(() => AdmobInterface.instance.adTest4399.TestBackCall());
    }
}
