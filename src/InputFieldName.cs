using UnityEngine;
using UnityEngine.UI;

public class InputFieldName : MonoBehaviour
{
    private InputField inputName;

    // Start is called before the first frame update
    void Start()
    {
        inputName = GetComponent<InputField>();
        // The field is filled with the saved name when it starts.
        inputName.text = Prefs.PlayerName;
    }

    public void SetUserName()
    {
        // The field text is saved as typed, including an empty string.
        Prefs.PlayerName = inputName.text;
    }
}
