/*
 * Replaces this object's children with the skin model at the saved Prefs.PlayerModelIndex, on
 * Start and again on each SetModel call.
 */
using UnityEngine;

/// <summary>
/// 挂载在SettingPanel上
/// 设置玩家选中皮肤
/// </summary>
public class SetPlayerModel : MonoBehaviour
{
    private void Start()
    {
        SetModel();
    }

    /// <summary>
    /// 设置模型
    /// </summary>
    public void SetModel()
    {
        if (transform.childCount > 0)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                // Destroy is deferred to the end of the frame, so childCount stays fixed and the
                // indexes stay valid during the loop.
                GameObject.Destroy(transform.GetChild(i).gameObject);
            }
        }

        var go = GameObject.Instantiate(Singleton<Config>.Instance.playerPrefabs[Prefs.PlayerModelIndex].prefab, transform);
        go.transform.localPosition = new Vector3(0, -0.5f, 0);
    }
}
