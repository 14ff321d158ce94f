/*
 * Central audio player that other scripts reach through the static Instance. Music goes through
 * one source and short effects go through another as overlapping one-shots. The magnet and
 * invulnerability sounds each have their own source, so each can be started and stopped without
 * cutting other sounds. Two sliders control the volumes. Their values are loaded from PlayerPrefs
 * in Awake, with 0.8 used when nothing was saved. They are copied to the sources in Update
 * whenever they change, and saved again on every focus change and on quit.
 */
using UnityEngine;

public class AudioControllerScript : MonoBehaviour
{
    public AudioSource mainMusicsource;
    public AudioSource soundssource;
    public AudioSource sourceForMagnet;
    public AudioSource sourceForInvulnerability;
    public AudioClip menuMusic;
    public AudioClip gameMusic;
    public AudioClip gameOverSound;
    public AudioClip jumpSound;
    public AudioClip slideAfterJumpSound;
    public AudioClip slideSound;
    public AudioClip damageSound;
    public AudioClip damageDeadSound;
    public AudioClip explosionSound;
    public AudioClip burnSound;
    public AudioClip vodaSplashSound;
    public AudioClip roarSound;
    public AudioClip invulnerabilitySound;
    public AudioClip magnetSound;
    public AudioClip collectPowerUpSound;
    public AudioClip abilityReadySound;
    public AudioClip changeOutfitSound;
    public AudioClip achievemntCompletedSound;
    public AudioClip buttonSound;
    public AudioClip[] coinsSounds;
    public AudioClip newRecordSound;
    public SliderScript musicVolume;
    public SliderScript soundVolume;
    /// <summary>
    /// Assigned in Awake, so Instance stays null until this component has woken, and a later
    /// instance's Awake replaces an earlier one.
    /// </summary>
    private static AudioControllerScript _instance;
    public static AudioControllerScript Instance
    {
        get
        {
            return _instance;
        }
    }
    private void Awake()
    {
        _instance = this;
        // The sliders are seeded before any Update runs, so the first Update sets the sources to
        // the saved volumes.
        musicVolume.range = PlayerPrefs.GetFloat("MusicVolume", 0.8f);
        soundVolume.range = PlayerPrefs.GetFloat("SoundVolume", 0.8f);
    }
    private void Start()
    {
        PlayMenuMusic();
    }

    private void OnApplicationFocus(bool focus)
    {
        // Runs when focus is gained and when it is lost, not only when the app quits.
        PlayerPrefs.SetFloat("MusicVolume", musicVolume.range);
        PlayerPrefs.SetFloat("SoundVolume", soundVolume.range);
    }
    private void OnApplicationQuit()
    {
        PlayerPrefs.SetFloat("MusicVolume", musicVolume.range);
        PlayerPrefs.SetFloat("SoundVolume", soundVolume.range);
    }
    private void Update()
    {
        // The volume is written only when it differs from the slider.
        if (mainMusicsource.volume != musicVolume.range)
        {
            mainMusicsource.volume = musicVolume.range;
        }
        // Only the effects source is compared, but the magnet and invulnerability sources are set
        // at the same time, so all three follow the sound slider.
        if (soundssource.volume != soundVolume.range)
        {
            soundssource.volume = soundVolume.range;
            sourceForMagnet.volume = soundVolume.range;
            sourceForInvulnerability.volume = soundVolume.range;
        }
    }
    public void PlayMenuMusic()
    {
        // Assigning the clip and calling Play restarts the music from the start, even when the
        // same clip is already playing.
        mainMusicsource.clip = menuMusic;
        mainMusicsource.Play();
    }
    public void PlayGameMusic()
    {
        mainMusicsource.clip = gameMusic;
        mainMusicsource.Play();
    }
    public void PlayRoar()
    {
        // PlayOneShot does not interrupt a clip already sounding on this source, so quick repeats
        // overlap.
        soundssource.PlayOneShot(roarSound);
    }
    public void PlayJump()
    {
        soundssource.PlayOneShot(jumpSound);
    }
    public void PlaySlide()
    {
        soundssource.PlayOneShot(slideSound);
    }
    public void PlayDamage()
    {
        soundssource.PlayOneShot(damageSound);
    }
    public void PlayDamageDead()
    {
        soundssource.PlayOneShot(damageDeadSound);
    }
    public void PlaySlideAfterJump()
    {
        soundssource.PlayOneShot(slideAfterJumpSound);
    }
    public void PlayAchievement()
    {
        soundssource.PlayOneShot(achievemntCompletedSound);
    }
    public void PlayBurn()
    {
        soundssource.PlayOneShot(burnSound);
    }
    public void PlayWaterSplash()
    {
        soundssource.PlayOneShot(vodaSplashSound);
    }
    public void PlayAbilityReady()
    {
        soundssource.PlayOneShot(abilityReadySound);
    }
    public void PlayCollectPowerUp()
    {
        soundssource.PlayOneShot(collectPowerUpSound);
    }
    public void PlayMagnetActive()
    {
        // Uses its own source so StopMagnetActive halts only this sound, while one-shot effects
        // keep playing.
        sourceForMagnet.clip = magnetSound;
        sourceForMagnet.Play();
    }
    public void StopMagnetActive()
    {
        sourceForMagnet.Stop();
    }
    public void PlayInvulnerabilityActive()
    {
        sourceForInvulnerability.clip = invulnerabilitySound;
        sourceForInvulnerability.Play();
    }
    public void StopInvulnerabilityActive()
    {
        sourceForInvulnerability.Stop();
    }
    public void PlayCoinSound()
    {
        // The int overload of Random.Range excludes the upper bound, so three clips give index 0,
        // 1 or 2; the array needs at least one clip.
        soundssource.PlayOneShot(coinsSounds[Random.Range(0,coinsSounds.Length)]);
    }
    public void PlayExplosion()
    {
        soundssource.PlayOneShot(explosionSound);
    }
    public void PlayClickButton()
    {
        soundssource.PlayOneShot(buttonSound);
    }
    public void PLayChangeOutfit()
    {
        soundssource.PlayOneShot(changeOutfitSound);
    }
    public void PLayNewRecord()
    {
        soundssource.PlayOneShot(newRecordSound);
    }
}
