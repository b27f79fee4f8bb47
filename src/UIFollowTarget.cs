/*
 * Keeps a UI element over its target by converting the target's world position to screen
 * coordinates in Start and each LateUpdate. It uses the animation camera while that is active and
 * the main camera otherwise.
 */
using UnityEngine;

public class UIFollowTarget : MonoBehaviour
{
    /// <summary>
    /// 这个标识为true表示使用该脚本的对象是可控制的
    /// 当玩家赢得游戏的时候要把这个熟悉设置为false
    /// </summary>
    public bool isControll;

    /// <summary>
    /// 跟随对象的游戏对象
    /// </summary>
    public GameObject tartgetGo;

    /// <summary>
    /// 跟随对象 血条/名字
    /// </summary>
    public FollowUiType type;

    private void Start()
    {
        FollowTarget();
    }

    private void Update()
    {
    }

    private void LateUpdate()
    {
        FollowTarget();
    }

    /// <summary>
    /// 控制更新UI位置到世界坐标系中角色的头顶
    /// </summary>
    void FollowTarget()
    {
        // Once the target is gone the element deactivates itself, which also stops LateUpdate.
        if (tartgetGo == null)
        {
            gameObject.SetActive(false);
            return;
        }

        if (Singleton<CameraManager>.Instance.AnimaCamera.activeSelf)
        {
            var pos = Singleton<CameraManager>.Instance.AnimaCamera.GetComponent<Camera>().WorldToScreenPoint(tartgetGo.transform.position);
            // Both branches shift the element 6 units left on screen.
            pos.x -= 6;
            transform.position = pos;
            return;
        }
        
        Vector3 position = Singleton<CameraManager>.Instance.MainCamera.GetComponent<Camera>().WorldToScreenPoint(tartgetGo.transform.position);
        position.x -= 6;
        transform.position = position;
    }

}
