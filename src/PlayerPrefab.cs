using UnityEngine;

/// <summary>
/// A skin and the statistic that unlocks it once it reaches unlockCount.
/// </summary>
[System.Serializable]
public class PlayerPrefab
{
    public GameObject prefab;
    public UnlockType type;
    public int unlockCount;
}
