/*
 * Records the object's starting local scale; its Update does nothing.
 */
using UnityEngine;

public class GroundSizeManger : MonoBehaviour {

    Vector3 initeScale;

    private void Start()
    {
        initeScale = transform.localScale;
    }
    private void Update()
    {

    }
}
