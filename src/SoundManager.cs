/*
 * Plays the game's sounds from one object that survives scene loads. A music source is played or
 * paused on request, while an effects source plays one-shot clips and one looping search clip.
 * Every effect goes through isSoundOn, but the music methods ignore it.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    /// <summary>
    /// The effects play only while this is on; the menu sets it from the stored setting.
    /// </summary>
    public static bool isSoundOn = true;

    public AudioSource musicSource;
    public AudioSource effectsSource;
    public AudioClip btnClickClip, checkBoxClip, diceSixRollClip, winScreenClip, coinFlowClip, coinsCollectionClip, playerSearchingClip;

    void Awake()
    {
        // Other code reaches the sounds through this static field, so it is unset until Awake
        // runs.
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void PlayBgMusic()
    {
        musicSource.Play();
    }

    public void PauseBgMusic()
    {
        musicSource.Pause();
    }

    public void PlayBtnClickSound()
    {
        PlayEffect(btnClickClip);
    }

    public void PlayCheckBoxClip()
    {
        PlayEffect(checkBoxClip);
    }

    public void PlayDiceSixRollSound()
    {
        PlayEffect(diceSixRollClip);
    }

    public void PlayWinScreenClip()
    {
        PlayEffect(winScreenClip);
    }

    public void PlayCoinFlowSound()
    {
        PlayEffect(coinFlowClip);
    }

    public void PlayCoinsCollectionCLip()
    {
        PlayEffect(coinsCollectionClip);
    }

    /// <summary>
    /// Loops until StopPlayerSearchClip.
    /// </summary>
    public void PlayPlayerSearchingClip()
    {
        if (isSoundOn)
        {
            // The search clip is set on the source itself rather than played as a one-shot, so
            // StopPlayerSearchClip can end it.
            effectsSource.clip = playerSearchingClip;
            // The loop flag stays set afterwards, but PlayOneShot ignores it, so the other effects
            // still play once.
            effectsSource.loop = true;
            effectsSource.Play();
        }
    }

    public void StopPlayerSearchClip()
    {
        effectsSource.Stop();
    }

    void PlayEffect(AudioClip clip)
    {
        if (isSoundOn)
        {
            // PlayOneShot lets effects overlap on the one source without replacing its current
            // clip.
            effectsSource.PlayOneShot(clip);
        }
    }
}
