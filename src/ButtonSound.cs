/*
 * Plays the clip loaded from Resources at Music_Sound/button on this object's AudioSource whenever
 * its Button is clicked. If the clip fails to load, no listener is added and clicks stay silent.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(AudioSource))]

/// <summary>
/// 按钮声音
/// </summary>
public class ButtonSound : MonoBehaviour
{
    private AudioClip audioClip;

    // Start is called before the first frame update
    void Start()
    {
        audioClip = Resources.Load<AudioClip>("Music_Sound/button");

        if(audioClip!=null)
        {
            GetComponent<AudioSource>().clip = audioClip;

            GetComponent<Button>().onClick.AddListener(PlaySound);
        }
    }
        

    private void PlaySound()
    {
        GetComponent<AudioSource>().Play();
    }
}
