/*
 * Rotates rotateObj by mySpeed degrees every frame, so the rotation speed depends on frame rate.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour
{
    public GameObject rotateObj;
    public Vector3 mySpeed;

    void Update()
    {
        rotateObj.transform.Rotate(mySpeed);
    }
}
