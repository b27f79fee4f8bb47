/*
 * Holds the state shared by the human and computer players: rigidbody, alive or dead, score, base
 * scale, speed multiplier, the collision pause and the last player bumped. It also provides the
 * coroutines the collision handlers start.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class BasePlayer : MonoBehaviour {
    [HideInInspector]
    public Rigidbody rigid;
    protected float moveWaitTime;
    [HideInInspector]
    public PlayerState playerState;
    protected GameObject tempColPlayer;
    [HideInInspector]
    public int score;
    [HideInInspector]
    public float speedRate;
    [HideInInspector]
    public bool isInAnim = true;
    [HideInInspector]
    public float scale;
    protected Tweener tweener;
    //速度倍率
    [HideInInspector]
    public float speedMuti;
    protected virtual void Start()
    {
        rigid = GetComponent<Rigidbody>();
        // Base size is taken from the x scale; kill growth multiplies it by 1 + score/5.
        scale = transform.localScale.x;
    }

    protected virtual void OnCollisionEnter(Collision collision)
    {
    }

    /// <summary>
    /// Waits the same collisionTime that the handlers put in moveWaitTime, then toggles isKinematic
    /// on and off within one frame.
    /// </summary>
    protected IEnumerator SetKinematic()
    {
        yield return new WaitForSeconds(Singleton<Config>.Instance.collisionTime);
        rigid.isKinematic = true;
        rigid.isKinematic = false;
    }

    protected IEnumerator HideFire()
    {
        yield return new WaitForSeconds(0.5f);
        transform.Find("fire").gameObject.SetActive(false);
    }
}
