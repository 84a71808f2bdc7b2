/*
 * Plays background music from one persistent AudioSource whose volume is a static value saved in
 * PlayerPrefs under MusicVolume.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MusicManager : MonoBehaviour
{
    public static float musicVolume = 1f;
    static MusicManager instance;
    public static bool isPlayMusic;
    AudioSource _audioSource;

    void Start()
    {

        // The first instance becomes the shared one returned by GetInstance; later copies destroy
        // their object.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
        DontDestroyOnLoad(this.gameObject);

        _audioSource = GetComponent<AudioSource>();
        _audioSource.playOnAwake = true;
        // With no saved key, a first run plays at full volume until setMusicVolume is called.
        musicVolume = PlayerPrefs.GetFloat("MusicVolume", 1f);
        _audioSource.volume = musicVolume;


    }

    public static MusicManager GetInstance()
    {
        return instance;
    }

    public float getMusicVolume()
    {
        return musicVolume;
    }

    /// <summary>
    /// Sets the live volume and saves it so the next Start restores it.
    /// </summary>
    public void setMusicVolume(float value)
    {
        musicVolume = value;
        PlayerPrefs.SetFloat("MusicVolume", value);
        _audioSource.volume = musicVolume;
    }

    public void PlayMusic(string musicFileName = null, bool loop = true)
    {
        //stop the music
        if (musicFileName == null)
        {
            _audioSource.clip = null;
            return;
        }
        _audioSource.loop = loop;
        _audioSource.volume = musicVolume;
        musicFileName = "Sounds/" + musicFileName;

        // Names resolve under a Resources/Sounds folder; if no AudioClip loads, the current clip
        // is left as it is.
        if (Resources.Load(musicFileName) as AudioClip)
        {
            _audioSource.clip = Resources.Load(musicFileName) as AudioClip;
            _audioSource.Play();
        }

    }

}
