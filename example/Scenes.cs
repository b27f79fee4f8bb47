/*
 * Builds the two scenes in code, for Engine.scenes to call by build index. Engine.Load runs a
 * builder with Wake held back, so every field set here is in place before the first Awake.
 * StartScreen makes the managers, with their isDontDestroy flags and Config, plus the start
 * canvas, the shop panel, the name field and the skin preview. Match lays the tile field, born
 * points, destroy trigger, the human and auto player prefabs, and the match canvas. Make, Label
 * and Btn place objects at local positions under a parent. Tile reads Engine.layers, so
 * Program.Boot must fill the layer table before either builder runs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The builders of the two scenes: they create the objects and set the fields that the scenes hold in
/// the editor. There is no art: materials are blank and clips are silent. Prefabs live under an
/// inactive root, so they run nothing until they are copied.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Build index 0: the managers kept across scenes, the start screen, the shop and the preview.
    /// </summary>
    public static void StartScreen()
    {
        // A root with no parent. The flags on its managers are set here, before Awake, because
        // Wake only runs after the builder returns.
        var managers = Make("GameManager", null, Vector3.zero);
        // Config's prefabs are assets in Unity, so they stay with the kept object here.
        var prefabs = Make("Prefabs", managers.transform, Vector3.zero);
        prefabs.SetActive(false);
        managers.AddComponent<GameManager>().isDontDestroy = true;

        var sound = managers.AddComponent<SoundManager>();
        sound.isDontDestroy = true;
        sound.sound = Make("Sound", managers.transform, Vector3.zero).AddComponent<AudioSource>();
        sound.bgMusic = Make("BgMusic", managers.transform, Vector3.zero).AddComponent<AudioSource>();
        // Each clip is 800 samples, one channel, at 8000 Hz: 0.1 s of silence.
        sound.buttonSound = AudioClip.Create("button", 800, 1, 8000, false);
        sound.startBgClip = AudioClip.Create("startBg", 800, 1, 8000, false);
        sound.gameBgClip = AudioClip.Create("gameBg", 800, 1, 8000, false);
        sound.bumpSound = AudioClip.Create("bump", 800, 1, 8000, false);

        var config = managers.AddComponent<Config>();
        config.isDontDestroy = true;
        config.PlayerMoveSpeed = 3;
        config.CollisionForce = 8;
        config.SceneMaxPlayer = 6;
        config.collisionTime = 0.5f;
        config.CameraFieldRate = 10;
        config.maskTweenTime = 0.5f;
        var rock = Tile("Rock", prefabs.transform, new Vector3(0, 0.5f, 0), Vector3.one);
        // Tile puts every block on the FieldCollider layer (8); this moves the rock back to layer
        // 0, so that only the field tiles keep layer 8.
        rock.layer = 0;
        config.ObstacleList = new List<GameObject> { rock };
        UnlockType[] types = { UnlockType.Defualt, UnlockType.GameCount, UnlockType.KillNumber, UnlockType.Level, UnlockType.ReviveCount, UnlockType.WinCount };
        int[] counts = { 0, 1, 3, 2, 1, 1 };
        // Pairs types and counts by index and names each skin by that index. For example, i = 2
        // gives prefab Model2, type KillNumber and unlockCount 3.
        config.playerPrefabs = types.Select((type, i) => new PlayerPrefab { prefab = Skin("Model" + i, prefabs.transform), type = type, unlockCount = counts[i] }).ToArray();

        // The ad interface is given the AdTest4399 component on the same kept object.
        managers.AddComponent<AdmobInterface>().adTest4399 = managers.AddComponent<AdTest4399>();

        var canvas = Make("Canvas", null, Vector3.zero).transform;
        var ui = canvas.gameObject.AddComponent<StartUiManger>();
        ui.txtLevel = Label("TxtLevel", canvas, 160, 1000, "");
        ui.txtExp = Label("TxtExp", canvas, 160, 960, "");
        ui.expImage = Make("ExpBar", canvas, new Vector3(160, 920, 0)).AddComponent<Image>();
        // ClickSound returns the button's GameObject, so soundBtn holds the object rather than the
        // Button. SoundBtnClick is its click listener.
        ui.soundBtn = ClickSound(Btn("SoundBtn", canvas, 1800, 1000, ui.SoundBtnClick));
        // Builds the chain SoundBtn/Image/Image, with On and Off as children of the inner Image.
        // No reference to them is kept here.
        var icons = Make("Image", Make("Image", ui.soundBtn.transform, Vector3.zero).transform, Vector3.zero).transform;
        Make("On", icons, Vector3.zero);
        Make("Off", icons, Vector3.zero);

        var shop = Make("PanelShop", canvas, Vector3.zero);
        ui.shopTxtInfor = Label("ShopInfor", shop.transform, 960, 300, "");
        ui.shopTxtCurrent = Label("ShopCurrent", shop.transform, 960, 250, "");
        ui.modelSelectBtn = Btn("SelectBtn", shop.transform, 960, 150, ui.OnPlayerMdSltClk).gameObject;
        // The select button's label is a child at its own position.
        Label("Text", ui.modelSelectBtn.transform, 0, 0, "");
        Btn("CloseBtn", shop.transform, 1800, 1000, ui.HidePanelShop);
        for (int i = 0; i < types.Length; i++)
        {
            // Each lambda captures its own copy of the index. Capturing i itself would hand every
            // skin button the final value, 6.
            int index = i;
            Btn("Skin" + i, shop.transform, 300 + i * 250, 500, () => ui.ShowShopInfor(index));
        }
        // Hidden only after all its children exist, so the skin, select and close buttons sit in
        // an inactive hierarchy until the panel is shown.
        shop.SetActive(false);
        ui.panelShop = shop;
        ClickSound(Btn("StartBtn", canvas, 960, 200, ui.OnStartGameclk));
        ClickSound(Btn("ShopBtn", canvas, 1700, 200, ui.ShowPanelShop));
        var input = Make("InputName", canvas, new Vector3(960, 700, 0));
        var field = input.AddComponent<InputField>();
        var inputName = input.AddComponent<InputFieldName>();
        // The listener ignores the edited text and calls SetUserName. Program's type command sets
        // field.text first and then invokes onEndEdit.
        field.onEndEdit.AddListener(text => inputName.SetUserName());

        var models = Make("ModelList", null, new Vector3(100, 0, 0));
        models.AddComponent<CreateModelList>();
        // The model camera is 1 unit above the model list and 3 units toward -z from it. It starts
        // inactive.
        ui.modelCamera = Make("ModelCamera", null, new Vector3(100, 1, -3));
        ui.modelCamera.AddComponent<Camera>();
        ui.modelCamera.SetActive(false);

        var preview = Make("PlayerPreview", null, Vector3.zero);
        // Tagged Player, so Program's show command lists the preview.
        preview.tag = "Player";
        preview.AddComponent<SetPlayerModel>();
        var rotate = preview.AddComponent<RotateObject>();
        // The preview rotates itself, about the y axis only.
        rotate.rotateObj = preview;
        rotate.mySpeed = new Vector3(0, 1, 0);
    }

    /// <summary>
    /// Build index 1: the field, its points, the players' prefabs, the managers and the match canvas.
    /// </summary>
    public static void Match()
    {
        // This scene gets its own inactive root for prefabs, not kept across loads.
        var prefabs = Make("Prefabs", null, Vector3.zero);
        prefabs.SetActive(false);

        var field = Make("FieldManager", null, Vector3.zero).AddComponent<FieldManager>();
        var ground = Make("Ground", null, Vector3.zero);
        ground.AddComponent<GroundSizeManger>();
        var coast = Make("Coast", null, Vector3.zero);
        // A 12 x 12 grid of 2 unit tiles with their tops at y 0, and a ring of coast around it.
        for (int x = -7; x < 7; x++)
        {
            for (int z = -7; z < 7; z++)
            {
                // x and z each run from -7 to 6, giving 14 × 14 = 196 tiles. The inner 12 × 12 =
                // 144 go to ground and the other 52 to coast. Centres are x * 2 + 1, so ground
                // centres span -11 to 11 and coast centres sit at -13 and 13.
                bool inside = x >= -6 && x < 6 && z >= -6 && z < 6;
                Tile("Tile", (inside ? ground : coast).transform, new Vector3(x * 2 + 1, -0.5f, z * 2 + 1), new Vector3(2, 1, 2));
            }
        }
        // The only field holds the 144 ground tiles built above, against a minCount of 100.
        field.fields = new[] { new Fields { groundParent = ground, minCount = 100 } };
        field.coastParent = coast;
        field.bornPointParent = Make("BornPoints", null, Vector3.zero);
        // Six born points on the z = 0 line, 0.5 above the tile tops, matching the SceneMaxPlayer
        // of 6 set in StartScreen.
        foreach (float x in new[] { 0, -9, 9, -6, 6, -3 })
        {
            Make("BornPoint", field.bornPointParent.transform, new Vector3(x, 0.5f, 0));
        }
        field.humanPlayerRebornPoint = Make("RebornPoint", null, new Vector3(0, 0.5f, 0));
        field.point1 = Make("Point1", null, new Vector3(0, 10, 18));
        field.point2 = Make("Point2", null, new Vector3(0, 6, 8));
        field.point3 = Make("Point3", null, new Vector3(0, 0.52f, 6));
        var trigger = Make("DestroyTrigger", null, new Vector3(0, -35, 0));
        trigger.tag = "DestroyTrigger";
        var box = trigger.AddComponent<BoxCollider>();
        box.isTrigger = true;
        // Centred at y -35 with a height of 50, the trigger spans y -60 to -10 and x and z from
        // -150 to 150. That is well below the tile tops at 0 and the water at -3.
        box.size = new Vector3(300, 50, 300);

        var players = Make("PlayerManager", null, Vector3.zero).AddComponent<PlayerManager>();
        // Both players are built under the inactive root, so neither runs until it is copied.
        // Engine.Instantiate then points references inside a copy at that copy's own objects.
        players.humanPlayerPrefab = Player("Player", prefabs.transform, true);
        players.AutoPlayerPrefab = Player("AutoPlayer", prefabs.transform, false);
        Make("CameraManager", null, Vector3.zero).AddComponent<CameraManager>();
        Make("NameList", null, Vector3.zero).AddComponent<NameList>();
        foreach (var spot in new[] { new Vector3(-7, 0, -7), new Vector3(7, 0, -7), new Vector3(-7, 0, 3), new Vector3(7, 0, 3) })
        {
            Make("ObstacleSpot", null, spot).AddComponent<RandomObstacle>();
        }
        Make("Water", null, new Vector3(0, -3, 0)).AddComponent<LPWWaterChunk>();

        var canvas = Make("Canvas", null, Vector3.zero).transform;
        var ui = canvas.gameObject.AddComponent<GameUiManager>();
        // An opaque black image covering the canvas origin.
        Make("Mask", canvas, Vector3.zero).AddComponent<Image>().color = new Color(0, 0, 0, 1);
        Make("PanelFollow", canvas, Vector3.zero);
        var over = Make("PanelOver", canvas, Vector3.zero);
        ui.txtTitle = Label("TxtTitle", over.transform, 960, 800, "");
        ui.txtKillNum = Label("TxtKillNum", over.transform, 1060, 500, "");
        ui.txtRank = Label("TxtRank", over.transform, 1060, 600, "");
        ui.txtExp = Label("TxtExp", over.transform, 1060, 400, "");
        ui.txtLevel = Label("TxtLevel", over.transform, 1060, 300, "");
        // The captions start empty; their LocalizationText components carry the keys Level and
        // KillNumber.
        Label("LevelCaption", over.transform, 860, 300, "").gameObject.AddComponent<LocalizationText>().key = "Level";
        Label("KillCaption", over.transform, 860, 500, "").gameObject.AddComponent<LocalizationText>().key = "KillNumber";
        Btn("RestartBtn", over.transform, 960, 150, ui.OnRestartClk);
        over.SetActive(false);
        ui.panelOver = over;
        var revive = Make("RevivePanel", canvas, Vector3.zero);
        ui.countDownTxt = Label("CountDown", revive.transform, 960, 600, "");
        ui.reviveBtn = Btn("ContinueBtn", revive.transform, 960, 400, ui.OnContinueClk).gameObject;
        revive.SetActive(false);
        ui.revivePanel = revive;
        // The "+1" label is built with its text and then hidden.
        ui.txtAddsScore = Label("AddScore", canvas, 960, 700, "+1").gameObject;
        ui.txtAddsScore.SetActive(false);
        ui.txtKillInfor = Label("KillInfor", canvas, 960, 800, "");
        // Zero scale as well as inactive, so it is invisible even once activated, until something
        // scales it up.
        ui.txtKillInfor.transform.localScale = Vector3.zero;
        ui.txtKillInfor.gameObject.SetActive(false);
        ui.txtGameKillNum = Label("KillNum", canvas, 1800, 1000, "0");
        var follower = Make("UIFollow", prefabs.transform, Vector3.zero);
        // The follow-UI prefab, set to the Name type, with a Text child for the name.
        follower.AddComponent<UIFollowTarget>().type = FollowUiType.Name;
        Label("Text", follower.transform, 0, 0, "");
        ui.uiFollowElePrefab = follower;
    }

    static GameObject Make(string name, Transform parent, Vector3 localPosition)
    {
        // The parent is set before the local position, so the position is relative to the parent.
        // With a null parent the object is a root and its local position is its world position.
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = localPosition;
        return go;
    }

    static Text Label(string name, Transform parent, float x, float y, string text)
    {
        // x and y become the local position under the parent; z is 0.
        var label = Make(name, parent, new Vector3(x, y, 0)).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Button Btn(string name, Transform parent, float x, float y, UnityAction onClick)
    {
        var button = Make(name, parent, new Vector3(x, y, 0)).AddComponent<Button>();
        // This listener is what Program's click command invokes through onClick.
        button.onClick.AddListener(onClick);
        return button;
    }

    static GameObject ClickSound(Button button)
    {
        button.gameObject.AddComponent<ButtonSound>();
        return button.gameObject;
    }

    /// <summary>
    /// A block on the FieldCollider layer with a box collider and a renderer of two materials.
    /// </summary>
    static GameObject Tile(string name, Transform parent, Vector3 position, Vector3 size)
    {
        var tile = Make(name, parent, position);
        // A direct dictionary read: it throws KeyNotFoundException if Boot has not yet added
        // FieldCollider.
        tile.layer = Engine.layers["FieldCollider"];
        tile.AddComponent<BoxCollider>().size = size;
        // Two blank materials on each tile.
        tile.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material(), new Material() };
        return tile;
    }

    static GameObject Skin(string name, Transform parent)
    {
        var skin = Make(name, parent, Vector3.zero);
        // One blank material on a skinned renderer; the skin has no other parts.
        skin.AddComponent<SkinnedMeshRenderer>().sharedMaterials = new[] { new Material() };
        return skin;
    }

    static GameObject Player(string name, Transform parent, bool human)
    {
        var player = Make(name, parent, Vector3.zero);
        // The Player tag is on the prefab, so every copy carries it too.
        player.tag = "Player";
        player.AddComponent<Rigidbody>();
        player.AddComponent<SphereCollider>();
        if (human)
        {
            player.AddComponent<HumanPlayer>();
        }
        else
        {
            player.AddComponent<AutoPlayer>();
        }
        player.AddComponent<PlayerStartTween>();
        // namePoint sits 1.2 above the player's origin.
        Make("namePoint", player.transform, new Vector3(0, 1.2f, 0));
        // fire starts inactive in the prefab.
        Make("fire", player.transform, Vector3.zero).SetActive(false);
        if (human)
        {
            // Copies face -z, so these sit in front of the player and behind it.
            var anim = Make("PlayerAnimCamera", player.transform, new Vector3(0, 2, 6));
            anim.AddComponent<Camera>();
            // Turned 180° to face back toward the player and tilted 10° down.
            anim.transform.localRotation = Quaternion.Euler(10, 180, 0);
            var main = Make("Main Camera", player.transform, new Vector3(0, 12, 10));
            main.AddComponent<Camera>();
            main.AddComponent<CameraFollowTarget>();
            main.AddComponent<CameraFieldManager>();
            main.transform.localRotation = Quaternion.Euler(50, 180, 0);
            // The follow camera is inactive in the prefab.
            main.SetActive(false);
        }
        return player;
    }
}
