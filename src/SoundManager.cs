/*
 * Plays sound effects and music from Resources/Sounds through one AudioSource that survives scene
 * loads. The volume is static, loaded from and saved to PlayerPrefs, and the static instance is
 * set by the first Start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class SoundManager : MonoBehaviour{

	public static float soundVolume = 1.0f;

	private static SoundManager instance;
	private AudioSource _audioSource;
	public static bool isPlayMusic;

	// Use this for initialization
	void Start () {
		
		// A later copy destroys its own object, so GetInstance keeps returning the first one.
		if (instance == null) {
			instance = this;
		} else {
			Destroy (gameObject);
		}
		DontDestroyOnLoad (gameObject);

		_audioSource = GetComponent<AudioSource> ();

		_audioSource.playOnAwake = false;

		// Full volume until setSoundVolume stores a value.
		soundVolume = PlayerPrefs.GetFloat ("SoundVolume", 1.0f);
		_audioSource.volume = soundVolume;



	}

	public static SoundManager GetInstance(){

		return instance;
	}

	/// <summary>
	/// The new volume reaches the AudioSource only on the next PlaySound or PlayMusic call.
	/// </summary>
	public void setSoundVolume(float value) {
		soundVolume = value;
		PlayerPrefs.SetFloat ("SoundVolume", value);
	}

	public void PlaySound(string soundFileName=null,bool loop=false)
	{
		if (soundFileName == null) {
			_audioSource.PlayOneShot (null);
			return;
		}



		_audioSource.loop = loop;
		_audioSource.volume = soundVolume;
		
		soundFileName = "Sounds/"+soundFileName;
		// The clip is loaded once to check that it exists and again to play it; an unknown name
		// plays nothing.
		if(Resources.Load (soundFileName) as AudioClip)
		{
			StartCoroutine(PlaySfx ( Resources.Load (soundFileName) as AudioClip));
		}
	}

	public void PlayMusic(string musicFileName=null,bool loop=true)
	{
		if (musicFileName == null) {
			_audioSource.clip = null;
			return;
		}

		_audioSource.loop = loop;
		_audioSource.volume = soundVolume;

		musicFileName = "Sounds/"+musicFileName;
		if(Resources.Load (musicFileName) as AudioClip)
		{
			_audioSource.clip = Resources.Load (musicFileName) as AudioClip;
			_audioSource.Play ();
		}
	}

	IEnumerator PlaySfx(AudioClip clip)
	{
			// Skipped at zero volume; otherwise it waits the clip length, then polls every half
			// second until the source is silent.
			if (clip != null && soundVolume>0) {
				_audioSource.PlayOneShot (clip);
				yield return new WaitForSeconds (clip.length);
				while (_audioSource.isPlaying) {
					yield return new WaitForSeconds (0.5f);
				}
			}
			else{
				yield break;
			}

		


	}
}
