/*
 * Makes this object trail a target at a fixed offset captured when following starts, and lets
 * callers pause and resume that tracking.
 */
using UnityEngine;

public class CameraFollowTarget : MonoBehaviour
{
    bool followTarget = false;

    private GameObject target;
    private Vector3 offset;

    public void SetFollowTarget(GameObject player)
    {
        followTarget = true;
        target = player;
        // The offset is fixed here: a camera at (0,10,-8) and a player at (0,0,0) keep that
        // (0,10,-8) gap afterwards.
        offset = transform.position - target.transform.position;
        // Detached so that only LateUpdate positions it, without inheriting a parent's rotation.
        transform.parent = null;
    }

    public void SetDontFollow()
    {
        followTarget = false;
    }

    public void ContinueFollow()
    {
        followTarget = true;
    }

    void LateUpdate()
    {
        if (!followTarget || target == null)
        {
            return;
        }

        transform.position = target.transform.position + offset;
    }
}
