/*
 * A persistent singleton that owns the music and sound AudioSources. The first instance survives
 * scene loads, and any later copy destroys itself in Awake. startVolume is taken from the music
 * source in Awake, and every volume scales it, gated by the Options_Music player pref.
 * TriggerFadeSoundIntoMusic runs one coroutine at a time: it fades the music out over 0.25 s,
 * plays a sound clip to its end, then swaps the music clip and fades it back in to currentVolume.
 */
using UnityEngine;
using System.Collections;

public class AppMusic : MonoBehaviour {

	public static AppMusic i;

	public AudioSource musicSouce, soundSource;
	public AudioClip mainMusic;

	private float currentVolume;
	public float startVolume;
	
	private Coroutine fadeRoutine;
	
	void Awake () {
		if (i) {
			Destroy (gameObject);
		} else {
			i = this;
			DontDestroyOnLoad(gameObject);
			currentVolume = musicSouce.volume;
			soundSource.volume = currentVolume;
			startVolume = currentVolume;
			
			ToggleMusic (musicPlayerPref);
		}
	}
	
	void OnSceneLoad () {
		if (musicSouce.clip != mainMusic) {
			musicSouce.clip = mainMusic;
		}
	}
	
	public void SetVolume (float _vol, bool overridePlayerPref = false) {
		if (!musicPlayerPref && !overridePlayerPref) {
			_vol = 0f;
		}
		// _vol is a factor of startVolume. For example, SetVolume(0.5) with startVolume 0.8 sets
		// both sources to 0.4.
		_vol = startVolume*_vol;
		currentVolume = _vol;
		musicSouce.volume = _vol;
		soundSource.volume = _vol;
	}
	
	public bool musicPlayerPref {
		get {
			return PlayerPrefs.GetInt ("Options_Music", 1) == 1;
		}
	}
	
	public void ToggleMusic (bool _on) {
		SetVolume (_on ? 1f : 0f, true);
		
		PlayerPrefs.SetInt ("Options_Music", _on ? 1 : 0);
		PlayerPrefs.Save ();
	}

	public void TriggerFadeSoundIntoMusic (AudioClip _sound, AudioClip _music) {
		if (fadeRoutine != null) {
			// Stopping a running fade leaves the music volume where that fade left it. The new
			// fade then starts from currentVolume, which fades never change.
			StopCoroutine (fadeRoutine);
		}

		fadeRoutine = StartCoroutine (FadeSoundIntoMusic (_sound, _music));
	}
	
	private IEnumerator FadeSoundIntoMusic (AudioClip _sound, AudioClip _music) {
		float tweenTime = .25f;
		float totalTweenTime = tweenTime;
		
		// Progress is 1 - tweenTime/0.25, so after 0.1 s the volume is 40% of the way to zero. The
		// last frame can overshoot, which is why the volume is set exactly after the fade-in.
		while (tweenTime > 0) {

			tweenTime -= Time.deltaTime;

			// lerp music down
			musicSouce.volume = Mathf.Lerp (currentVolume, 0, 1-(tweenTime/totalTweenTime));
			yield return null;
		}

		soundSource.Stop ();
		soundSource.clip = _sound;
		soundSource.Play ();

		// Waits until the sound clip ends before switching the music. An empty or null clip stops
		// the wait on the first frame.
		while (soundSource.isPlaying) {
			yield return null;
		}

		musicSouce.Stop ();
		musicSouce.clip = _music;
		musicSouce.Play ();

		tweenTime = totalTweenTime;

		while (tweenTime > 0) {
			
			tweenTime -= Time.deltaTime;
			
			// lerp music up
			musicSouce.volume = Mathf.Lerp (0, currentVolume, 1-(tweenTime/totalTweenTime));
			yield return null;
		}

		musicSouce.volume = currentVolume;
	}
}
