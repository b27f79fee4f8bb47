/*
 * Fills the attached Text with the localized value for key when the object wakes.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizationText : MonoBehaviour {
    public string key = "";

    private void Awake()
    {
        GetComponent<Text>().text = LocalizationManager.GetInstance.GetValue(key);
    }
}
