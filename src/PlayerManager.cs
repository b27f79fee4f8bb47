/*
 * Populates a match. Start spawns the human player at birth point 0 with the saved skin, gives it
 * a name label and plays its entry flight after 0.8 s. A coroutine then spawns the AI players one
 * at a time at random delays. Every spawned player is added to playerList, and after the last AI
 * appears FieldManager.SetDropCoast is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;

/// <summary>
/// 玩家管理类
/// </summary>

public class PlayerManager : Singleton<PlayerManager>
{
    /// <summary>
    /// 玩家的GamObjcet对象
    /// </summary>
    [HideInInspector]
    public GameObject humanPlayer;

    /// <summary>
    /// 玩家的Prefab对象
    /// </summary>
    public GameObject humanPlayerPrefab;

    /// <summary>
    /// AI的prefab对象
    /// </summary>
    public GameObject AutoPlayerPrefab;

    /// <summary>
    /// 玩家对象的引用列表
    /// </summary>
    public List<GameObject> playerList;

    /// <summary>
    /// Becomes true once the final AI player in SpawnAutoPlayer has been created.
    /// </summary>
    private bool isStartReborn;

    /// <summary>
    /// Maps a kill-streak count from 2 to 8 to its localized announcement text, and is filled by
    /// IniteKillTxt.
    /// </summary>
    [HideInInspector]
    public Dictionary<int, string> killTxt;

    // Start is called before the first frame update
    void Start()
    {
        // The list must exist before SpawnPlayer adds the human player to it, and before
        // SpawnAutoPlayer reads its count.
        playerList = new List<GameObject>();
        SpawnPlayer(humanPlayerPrefab);
        Singleton<CameraManager>.Instance.SetCamera();
        Singleton<GameUiManager>.Instance.CreateUiFollower(humanPlayer.transform.Find("namePoint").gameObject, Prefs.PlayerName);
        StartCoroutine(PlayTween(humanPlayer, 0.8f));
        // One slot is taken by the human player, so a SceneMaxPlayer of 8 yields 7 AI players.
        StartCoroutine(SpawnAutoPlayer(Singleton<Config>.Instance.SceneMaxPlayer-1));
        IniteKillTxt();

        print(killTxt[2]);
    }

    /// <summary>
    /// 初始化连杀提示文本
    /// </summary>
    void IniteKillTxt()
    {
        // A new dictionary is created on each call, because Add would throw on a key that is
        // already present.
        killTxt = new Dictionary<int, string>();
        killTxt.Add(2, LocalizationManager.GetInstance.GetValue("DoubleKill"));
        killTxt.Add(3, LocalizationManager.GetInstance.GetValue("killingSpree"));
        killTxt.Add(4, LocalizationManager.GetInstance.GetValue("Rampage"));
        killTxt.Add(5, LocalizationManager.GetInstance.GetValue("Unstoppable"));
        killTxt.Add(6, LocalizationManager.GetInstance.GetValue("Dominating"));
        killTxt.Add(7, LocalizationManager.GetInstance.GetValue("Godlike"));
        killTxt.Add(8, LocalizationManager.GetInstance.GetValue("Legendary"));
    }

    void Update()
    {
    }

        /// <summary>
        /// 生成玩家GamObjcet对象
        /// </summary>
    void SpawnPlayer(GameObject prefab)
    {
        // The human prefab always starts at birth point 0, and only the AI prefab draws a random
        // point from all children.
        var bornPointIndex = 0;

        if (prefab.Equals(AutoPlayerPrefab))
        {
            bornPointIndex = UnityEngine.Random.Range(0, Singleton<FieldManager>.Instance.bornPointParent.transform.childCount);
        }

        humanPlayer = GameObject.Instantiate(prefab, Singleton<FieldManager>.Instance.bornPointParent.transform.GetChild(bornPointIndex).position, Quaternion.Euler(0, 180f, 0), transform);
        // The skin is Config.playerPrefabs at the saved Prefs.PlayerModelIndex.
        var model = GameObject.Instantiate(Singleton<Config>.Instance.playerPrefabs[Prefs.PlayerModelIndex].prefab, humanPlayer.transform);
        model.transform.localPosition = new Vector3(0, -0.5f, 0);
        model.transform.localRotation = Quaternion.Euler(0, 180, 0);

        playerList.Add(humanPlayer);
    }
    IEnumerator SpawnAutoPlayer(int count)
    {

        print(playerList.Count);

        for (int i = 0; i < count; i++)
        {
            // Each AI waits a random 0–1 s before appearing, so the spawns are staggered.
            var time = UnityEngine.Random.Range(0f, 1f);

            yield return new WaitForSeconds(time);

            // Integer Range excludes its upper bound, so AI players use birth points 1 to
            // childCount-1 and never point 0, where the human starts. For example, with 5 points
            // the indexes are 1–4.
            var bornIndex = UnityEngine.Random.Range(1, Singleton<FieldManager>.Instance.bornPointParent.transform.childCount);
            var go = GameObject.Instantiate(AutoPlayerPrefab, Singleton<FieldManager>.Instance.bornPointParent.transform.GetChild(bornIndex).position, Quaternion.Euler(0, 180f, 0), transform);

            var modelIndex = UnityEngine.Random.Range(0, Singleton<Config>.Instance.playerPrefabs.Length);
            var model = GameObject.Instantiate(Singleton<Config>.Instance.playerPrefabs[modelIndex].prefab, go.transform);
            model.transform.localPosition = new Vector3(0, -0.5f, 0);
            model.transform.localRotation = Quaternion.Euler(0, 180, 0);


            var name = Singleton<NameList>.Instance.GetRandomName();

            Singleton<GameUiManager>.Instance.CreateUiFollower(go.transform.Find("namePoint").gameObject, name);

            // AI players start their entry flight immediately, without the human player's 0.8 s
            // delay.
            go.GetComponent<PlayerStartTween>().PlayStartTween();

            playerList.Add(go);

            // This runs only on the final iteration. If count is zero or less, the loop never runs
            // and SetDropCoast is never called.
            if (i == count-1)
            {
                isStartReborn = true;
                Singleton<FieldManager>.Instance.SetDropCoast();
            }
        }
    }

    /// <summary>
    /// 播放动画片段
    /// </summary>
    IEnumerator PlayTween(GameObject go, float time)
    {
        yield return new WaitForSeconds(time);

        go.GetComponent<PlayerStartTween>().PlayStartTween(); 
    }

    /// <summary>
    /// 玩家复活方法
    /// </summary>
    public void SetRevive()
    {
        // Revival uses the dedicated reborn point rather than a birth point. It also zeroes
        // speedMuti and sets the state back to InGame.
        humanPlayer.transform.position = Singleton<FieldManager>.Instance.humanPlayerRebornPoint.transform.position;
        var p = humanPlayer.GetComponent<HumanPlayer>();
        p.speedMuti = 0;
        p.rigid.isKinematic = true;
        p.rigid.isKinematic = false;
        p.playerState = PlayerState.InGame;

        // Each call appends humanPlayer without checking whether the list already holds it.
        playerList.Add(humanPlayer);
    }
}
