/*
 * Flies a spawned player through the three field waypoints in a DOTween sequence of 1 s, 1.5 s and
 * 1 s moves, keeping its own x. The collider is switched off until the second leg ends. For the
 * human player only, a mask is shown at that moment and hidden when the sequence ends, which also
 * clears isInAnim.
 */
using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 角色出生开始动画
/// </summary>

public class PlayerStartTween : MonoBehaviour
{
    private Transform point1;
    private Transform point2;
    private Transform point3;

    private Sequence sequence;


    public void PlayStartTween()
    {
        //取的三个路点
        point1 = Singleton<FieldManager>.Instance.point1.transform;
        point2 = Singleton<FieldManager>.Instance.point2.transform;
        point3 = Singleton<FieldManager>.Instance.point3.transform;

        GetComponent<Collider>().enabled = false;

        Vector3 dir = point2.position - point1.position;
        // This is the pitch used for the descent. For example, dir (0, -1, -1) gives Atan2(-1, -1)
        // = -135°, and adding 180 gives 45°.
        float angle = Mathf.Atan2(dir.y, dir.z) * Mathf.Rad2Deg + 180;

        sequence = DOTween.Sequence();

        // transform.position.x is read when the sequence is built, so every leg keeps the starting
        // x.
        sequence.Append(transform.DOMove(new Vector3(transform.position.x, point1.position.y,point1.position.z), 1f).SetEase(Ease.Linear).OnComplete(() => {
            transform.DORotate(new Vector3(angle, 180, 0), 0.2f).SetEase(Ease.InSine);
        }));

        sequence.Append(transform.DOMove(new Vector3(transform.position.x, point2.position.y,point2.position.z), 1.5f).SetEase(Ease.InSine).OnComplete(() =>
         {
             transform.DORotate(new Vector3(0, 180, 0), 0.1f).SetEase(Ease.Linear);

             if (gameObject.Equals(Singleton<PlayerManager>.Instance.humanPlayer))
             {
                 Singleton<GameUiManager>.Instance.ShowMask(Singleton<Config>.Instance.maskTweenTime, Singleton<CameraManager>.Instance.MainCamFollow);
             }            

             GetComponent<Collider>().enabled = true;
         }));

        sequence.Append(transform.DOMove(new Vector3(transform.position.x, point3.position.y, point3.position.z), 1f).SetEase(Ease.OutQuart));

        sequence.Play();

        sequence.OnComplete(()=> {
            GetComponent<BasePlayer>().isInAnim = false;

            if (gameObject.Equals(Singleton<PlayerManager>.Instance.humanPlayer))
            {
                Singleton<GameUiManager>.Instance.HideMask(Singleton<Config>.Instance.maskTweenTime, null);
            }
        });
    }
}
