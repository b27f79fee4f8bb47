/*
 * Widens the attached camera's field of view by Config.CameraFieldRate over 0.5 seconds using
 * DOTween; pressing A triggers it.
 */
using UnityEngine;
using DG.Tweening;

public class CameraFieldManager : MonoBehaviour
{
    public void AddField()
    {
        float baseFild = GetComponent<Camera>().fieldOfView;

        // The check reads the value at call time, so with a rate of 10 a camera at 155 still
        // tweens to 165, while one at 161 does not change.
        if(baseFild > 160)
        {
            return ;
        }

        GetComponent<Camera>().DOFieldOfView(baseFild + Singleton<Config>.Instance.CameraFieldRate,0.5f);
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.A))
        {
            AddField();
        }
    }
}
