/*
 * Switches from the player's animation camera to its main camera and starts the main camera
 * following the human player. Both cameras are found lazily, by child name under PlayerManager's
 * humanPlayer, the first time they are needed.
 */
using UnityEngine;

public class CameraManager : Singleton<CameraManager>
{
    public GameObject AnimaCamera;
    public GameObject MainCamera;

    public void SetCamera()
    {
        if (AnimaCamera == null)
        {
            // Transform.Find returns null when the child is missing, so reading .gameObject then
            // throws.
            AnimaCamera = Singleton<PlayerManager>.Instance.humanPlayer.transform.Find("PlayerAnimCamera").gameObject;
        }

        if (MainCamera == null)
        {
            MainCamera = Singleton<PlayerManager>.Instance.humanPlayer.transform.Find("Main Camera").gameObject;
        }
    }

    public void MainCamFollow()
    {
        ShowMainCamera();

        MainCamera.GetComponent<CameraFollowTarget>().SetFollowTarget(Singleton<PlayerManager>.Instance.humanPlayer);
    }

    void ShowMainCamera()
    {
        SetCamera();

        AnimaCamera.SetActive(false);
        MainCamera.SetActive(true);
    }
}
