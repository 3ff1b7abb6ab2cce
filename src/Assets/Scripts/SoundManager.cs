/*
 * Tracks sound effect requests: each Play method records its effect name in lastPlayed unless
 * muted. The mute flag starts from the SoundGame pref being 1, and instance points at the last
 * SoundManager to wake.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;
    public bool isMute;
    public string lastPlayed = string.Empty;

    void Awake()
    {
        instance = this;
        isMute = PlayerPrefs.GetInt("SoundGame") == 1;
    }

    public void Mute(bool mute)
    {
        // Changes only the in-memory flag; the SoundGame pref stays as it was.
        isMute = mute;
    }

    void Play(string efx)
    {
        if (!isMute)
            lastPlayed = efx;
    }

    public void PlayEfxClicked() { Play("Clicked"); }
    public void PlayEfxChangeScene() { Play("ChangeScene"); }
    public void PlayEfxClickLucky() { Play("ClickLucky"); }
    public void PlaySoundFastLucky() { Play("FastLucky"); }
    public void PlaySoundSlowLucky() { Play("SlowLucky"); }
    public void PlaySoundReward() { Play("Reward"); }
    public void PlaySoundAddTurn() { Play("AddTurn"); }
    public void PlaySoundLooseTurn() { Play("LooseTurn"); }
}
