/*
 * Controls the player's own character by touch or mouse drag. Update steers toward the drag
 * direction, measured from where the press began, and moves forward. It skips this while the
 * player is animating, dead, in a collision pause, or after the game is over. Collisions use the
 * same angle test as AutoPlayer, plus a bump sound, and falling into a destroy trigger ends the
 * game at once. SetKillInforTxt picks a streak message by score for GameUiManager.
 */
using UnityEngine;
using DG.Tweening;

public class HumanPlayer : BasePlayer
{

    private Vector3 startTouchPos;
    private Vector3 currentPos;
    private Vector3 offsetPos;
    private bool _isTouch;
    protected override void Start() {
        base.Start();
        // Slightly faster than the computer players, which use 1.
        speedMuti = 1.1f;
    }
    private void Update()
    {
        if ( isInAnim || playerState == PlayerState.Dead || Singleton<GameManager>.Instance.isGameOver)
        {
            return;
        }
        if(Input.GetMouseButtonDown(0))
        {
            startTouchPos = Input.mousePosition;
            // A multiplier below 0.5, lowered elsewhere, goes back to the normal 1.1 on a new
            // press.
            if (speedMuti < 0.5f) {
                speedMuti = 1.1f;
            }
            _isTouch = true;
        }
        // Button state is tracked before the pause check, so a release during a collision pause is
        // not missed.
        if (Input.GetMouseButtonUp(0))
        {
            _isTouch = false;
        }
      
      
        if (moveWaitTime > 0)
        {
            moveWaitTime -= Time.deltaTime;
            return;
        }
       
        if (_isTouch)
        {
            currentPos = Input.mousePosition;
            offsetPos = currentPos - startTouchPos;
            // Drags under one pixel keep the current heading. Atan2(x, y) maps the screen drag to
            // yaw: dragging up gives 0 degrees, right gives 90 and left gives -90.
            if (offsetPos.magnitude > 1)
            {
                offsetPos = Vector3.Normalize(offsetPos);
                float angle = Mathf.Atan2(offsetPos.x, offsetPos.y) * Mathf.Rad2Deg;
                transform.rotation = Quaternion.Euler(new Vector3(0, angle, 0));
            }

        }
        // transform.forward in Space.World moves along the facing, the same as Vector3.forward in
        // Space.Self.
        transform.Translate(transform.forward * Time.deltaTime * Singleton<Config>.Instance.PlayerMoveSpeed * speedMuti, Space.World);
    }

    protected override void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            if (tweener == null || !tweener.active)
            {
                tweener = transform.DOScale(transform.localScale * 1.2f, 0.1f).SetLoops(4, LoopType.Yoyo).SetEase(Ease.Linear);
            }
            Singleton<SoundManager>.Instance.PlayBumpSound();
            tempColPlayer = collision.gameObject;
            moveWaitTime = Singleton<Config>.Instance.collisionTime;

            Vector3 otherForwardDir = new Vector3(collision.contacts[0].point.x, 0, collision.contacts[0].point.z) - new Vector3(transform.position.x, 0, transform.position.z);
            float angle1 = Vector3.Angle(transform.forward, otherForwardDir);

            Vector3 selfForwardDir = new Vector3(collision.contacts[0].point.x, 0, collision.contacts[0].point.z) - new Vector3(collision.transform.position.x, 0, collision.transform.position.z);
            float angle2 = Vector3.Angle(collision.transform.forward, selfForwardDir);

            // The player whose facing points further from the contact is knocked back by
            // CollisionForce and shows fire; the other only gets a forward push of 5.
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

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("DestroyTrigger"))
        {
            // No kill credit is given here; removal from the list and game over follow directly.
            playerState = PlayerState.Dead;
            Singleton<PlayerManager>.Instance.playerList.Remove(gameObject);
            Singleton<GameManager>.Instance.SetGameOver();
        }
    }

    public void SetKillInforTxt() {
        // Messages start at two kills, and scores above 8 reuse entry 8, so killTxt needs at least
        // nine entries. For example, score 3 uses killTxt[3].
        if (score<2)
        {
            return;
        }
        string str = "";
        if (score > 8)
        {
            str = Singleton<PlayerManager>.Instance.killTxt[8];
        }
        else {
            str = Singleton<PlayerManager>.Instance.killTxt[score];
        }

        Singleton<GameUiManager>.Instance.ShowKillInfor(str);
    }
}
