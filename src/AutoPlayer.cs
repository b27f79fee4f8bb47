/*
 * Drives a computer-controlled player that wanders the field, bumps other players and dies on
 * reaching a destroy trigger. Each frame, Update first levels any tilt and then honors the pause
 * that OnCollisionEnter sets in moveWaitTime. It then picks a new heading every five seconds, lets
 * RaycastTest turn it away from edges, and moves it forward. OnCollisionEnter records the last
 * player hit in tempColPlayer. OnTriggerEnter later credits that player with the kill and updates
 * score, UI and game-over state through the shared PlayerManager list.
 */
using UnityEngine;
using DG.Tweening;

public class AutoPlayer : BasePlayer {
    [HideInInspector]
    public GameObject target;

    int rand;
    /// <summary>
    /// Counts down to the next heading change; it starts at zero, so the first unpaused frame picks
    /// a heading at once.
    /// </summary>
    float m_stateChangeTime;
    RaycastHit hit;
    bool hasGround;
    bool hasGroundAhead;

    Vector3 tempAngle;

    protected override void Start()
    {
        base.Start();
        speedMuti = 1;
    }
    private void Update()
    {
        if (isInAnim || playerState == PlayerState.Dead)
        {
            return;
        }
        tempAngle = transform.eulerAngles;
        // Collisions can tip the rigidbody, so any pitch or roll reading above one degree is
        // cleared while the yaw is kept.
        if (Mathf.Abs(tempAngle.x) > 1 || Mathf.Abs(tempAngle.z) > 1)
        {
            transform.eulerAngles = new Vector3(0, tempAngle.y, 0);
        }
        // After a bump the player neither steers nor moves until the collision pause runs out,
        // leaving the impulse from OnCollisionEnter to act alone.
        if (moveWaitTime > 0)
        {
            moveWaitTime -= Time.deltaTime;
            return;
        }

        m_stateChangeTime -= Time.deltaTime;
        if (m_stateChangeTime < 0)
        {
            // Integer Random.Range excludes the top, so rand runs from 0 to 9. The 0 to 5 branch
            // (six values) gives a 60% chance of a random turn; the other 40% turns toward a
            // random listed player, which may be this one.
            rand = Random.Range(0, 10);
            if (rand <= 5)
            {
                // Integer arguments give a whole-degree turn from 0 to 359, added to the current
                // heading.
                float angle = Random.Range(0, 360);
                transform.Rotate(new Vector3(0, angle, 0));
            }
            else
            {
                int index = Random.Range(0, Singleton<PlayerManager>.Instance.playerList.Count);
                // A null or dead pick leaves the heading unchanged until the next change five
                // seconds later.
                if (Singleton<PlayerManager>.Instance.playerList[index] != null && Singleton<PlayerManager>.Instance.playerList[index].GetComponent<BasePlayer>().playerState != PlayerState.Dead)
                {
                    transform.LookAt(Singleton<PlayerManager>.Instance.playerList[index].transform, Vector3.up);
                }
            }
            m_stateChangeTime = 5;
        }
        // The edge check runs before the move, so a turn away from a drop already applies to this
        // frame's step.
        RaycastTest();
        transform.Translate(Vector3.forward * Time.deltaTime * Singleton<Config>.Instance.PlayerMoveSpeed * speedMuti, Space.Self);
    }

    /// <summary>
    /// Casts down 10 units against the field layer. If the player stands on ground but nothing lies
    /// under a point 2 units ahead, it turns by 90 to 269 degrees to head back over the field. Off
    /// the ground it does nothing.
    /// </summary>
    private void RaycastTest()
    {
        hasGround = Physics.Raycast(transform.position, Vector3.down, out hit, 10, Singleton<FieldManager>.Instance.layerMask);
        if (!hasGround)
        {
            return;
        }
        hasGroundAhead = Physics.Raycast(transform.position + transform.forward * 2, Vector3.down, out hit, 10, Singleton<FieldManager>.Instance.layerMask);
        if (!hasGroundAhead)
        {
            float angle = Random.Range(90, 270);
            transform.Rotate(new Vector3(0, angle, 0));
        }
    }

    /// <summary>
    /// Only contacts with other players count. The scale pulse runs 0.1 s out and back four times
    /// (0.4 s in all) and is not restarted while one is active.
    /// </summary>
    protected override void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            if (tweener == null || !tweener.active)
            {
                tweener = transform.DOScale(transform.localScale * 1.2f, 0.1f).SetLoops(4, LoopType.Yoyo).SetEase(Ease.Linear);
            }
            tempColPlayer = collision.gameObject;
            moveWaitTime = Singleton<Config>.Instance.collisionTime;

            // Both angles are measured on the ground plane: angle1 between this player's facing
            // and the contact point, angle2 between the other's facing and the same point. The one
            // facing further from the contact is the one struck. For example, angle1 90 and angle2
            // 10 knocks this player back along the reverse of the contact direction with
            // CollisionForce and shows its fire; otherwise it only gets a forward push of 5.
            Vector3 otherForwardDir = new Vector3(collision.contacts[0].point.x, 0, collision.contacts[0].point.z) - new Vector3(transform.position.x, 0, transform.position.z);
            float angle1 = Vector3.Angle(transform.forward, otherForwardDir);

            Vector3 selfForwardDir = new Vector3(collision.contacts[0].point.x, 0, collision.contacts[0].point.z) - new Vector3(collision.transform.position.x, 0, collision.transform.position.z);
            float angle2 = Vector3.Angle(collision.transform.forward, selfForwardDir);

            if (angle1 > angle2)
            {
                Vector3 dir = Vector3.Normalize(otherForwardDir);
                rigid.AddForce(new Vector3(-dir.x, 0, -dir.z) * Singleton<Config>.Instance.CollisionForce, ForceMode.Impulse);
                StartCoroutine(SetKinematic());

                transform.Find("fire").gameObject.SetActive(true);
                StartCoroutine(HideFire());
            }
            else
            {
                rigid.AddForce(transform.forward * 5, ForceMode.Impulse);
                StartCoroutine(SetKinematic());
            }

        }
    }

    /// <summary>
    /// Touching a destroy trigger kills this player and removes it from the list before the count
    /// check, so the game ends when one entry remains.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("DestroyTrigger"))
        {
            playerState = PlayerState.Dead;
            Singleton<PlayerManager>.Instance.playerList.Remove(gameObject);
            // The last player bumped gets the kill. If this object's tweener is running, it is
            // killed and the killer's scale is snapped to base scale × (1 + score/5). Score then
            // rises and the killer grows to 1.2 times its scale before settling on the formula
            // with the new score. From base 1 and score 0 both steps give 1.2; score 5 gives twice
            // the base size.
            if (tempColPlayer != null)
            {
                if (tweener.IsPlaying() || tweener.IsActive())
                {
                    tweener.Kill();
                    tempColPlayer.transform.localScale = Vector3.one * tempColPlayer.GetComponent<BasePlayer>().scale * (1 + tempColPlayer.GetComponent<BasePlayer>().score / 5f);
                }
                tempColPlayer.GetComponent<BasePlayer>().score++;
                tweener = tempColPlayer.transform.DOScale(tempColPlayer.transform.localScale * 1.2f, 0.5f).SetEase(Ease.InOutBack).OnComplete(() => {
                    tempColPlayer.transform.localScale = Vector3.one * tempColPlayer.GetComponent<BasePlayer>().scale * (1 + tempColPlayer.GetComponent<BasePlayer>().score / 5f);
                });
            }
            Singleton<GameUiManager>.Instance.UpdateKillTxt();

            if (Singleton<PlayerManager>.Instance.playerList.Count == 1)
            {
                Singleton<GameManager>.Instance.SetGameOver();
            }
            // Extra feedback only when the killer is the human player: a score popup, a streak
            // message and a camera field change.
            if (tempColPlayer != null && tempColPlayer.Equals(Singleton<PlayerManager>.Instance.humanPlayer))
            {
                Singleton<GameUiManager>.Instance.ShowAddScore();
                tempColPlayer.GetComponent<HumanPlayer>().SetKillInforTxt();
                Singleton<CameraManager>.Instance.MainCamera.GetComponent<CameraFieldManager>().AddField();
            }

            // The object lingers for one second before it is destroyed.
            Destroy(gameObject, 1);
        }
    }
}
