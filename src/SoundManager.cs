/*
 * Plays short effects on one AudioSource and background music on another. Each Play method returns
 * early when Prefs.SoundOn is off. SetMusic enables or disables both sources to match that
 * setting.
 */
using UnityEngine;

public class SoundManager : Singleton<SoundManager>
{
    public AudioSource sound;
    public AudioSource bgMusic;

    public AudioClip buttonSound;
    public AudioClip startBgClip;
    public AudioClip gameBgClip;
    public AudioClip bumpSound;

    public void PlayBtnSound()
    {
        if (!Prefs.SoundOn)
        {
            return;
        }

        // Effects share one source, so a new clip cuts off whatever effect was playing.
        sound.clip = buttonSound;
        sound.Play();
    }

    public void PlayStartBg()
    {
        if (!Prefs.SoundOn)
        {
            return;
        }

        bgMusic.clip = startBgClip;
        // Play(ulong) takes a delay in samples, here one sample.
        bgMusic.Play(1);
    }

    public void PlayGameBg()
    {
        if (!Prefs.SoundOn)
        {
            return;
        }

        bgMusic.clip = gameBgClip;
        bgMusic.Play(1);
    }

    public void PlayBumpSound()
    {
        if (!Prefs.SoundOn)
        {
            return;
        }

        sound.clip = bumpSound;
        sound.Play();
    }

    public void SetMusic()
    {
        if (Prefs.SoundOn)
        {
            sound.enabled = true;
            bgMusic.enabled = true;
        }
        else
        {
            // Disabling an AudioSource stops anything it is playing.
            sound.enabled = false;
            bgMusic.enabled = false;
        }
    }
}
