using UnityEngine;

/// <summary>
/// A field's tiles; they stop falling once the index drops below minCount.
/// </summary>
[System.Serializable]
public class Fields
{
    public GameObject groundParent;
    public int minCount;
}
