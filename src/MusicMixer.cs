using UnityEngine;
using System.Collections;

/// <summary>
/// Tracks what music is playing currently, and allows other objects to switch
/// to a different music track. Also attached to Main Camera object for 
/// other tracks than background music.
/// </summary>
[RequireComponent (typeof(AudioListener))]
public class MusicMixer : MonoBehaviour 
{
	public AudioClip	themeMusic;
	public AudioClip	gameplayMusic;

	private AudioClip	_music;
	private MusicTrack	_track;
	
	// initialisation
	void Start ()
	{	
		_track = MusicTrack.None;
		_music = null;
		
		// Keeps the mixer and its playing clip alive across scene loads.
		DontDestroyOnLoad(gameObject);
	}
	
	// request a new track to play
	public void Play(MusicTrack track)
	{
		// Asking for the current track again does nothing, so it does not restart or fade.
		if (track != _track)
		{
			StartCoroutine(ChangeTrack(track));
		}	
	}
	
	// stop/start music
	public void ToggleMusic()
	{
		bool on = Manager<GlobalData>.Instance.MusicOn;
		if (on)
		{
			audio.Stop();
			Manager<GlobalData>.Instance.MusicOn = false;
		}
		else
		{
			Manager<GlobalData>.Instance.MusicOn = true;
			StartCoroutine(ChangeTrack(_track));
		}
	}

	// fades the current track (if there is one) and switches to the new track
	private IEnumerator ChangeTrack(MusicTrack track)
	{
		// fade out
		if (_music != null)
		{
			// Steps of 0.05 every 0.05 s, so a full fade from 1.0 takes 20 steps, about one
			// second.
			while (audio.volume > 0.0f)
			{
				audio.volume -= 0.05f;
				if (audio.volume < 0.0f)
				{
					audio.volume = 0.0f;
				}
				yield return new WaitForSeconds(0.05f);
			}
		}
		
		// change music
		switch (track)
		{
		case MusicTrack.Gameplay:
			_music = gameplayMusic;
			break;
			
		case MusicTrack.Theme:
			_music = themeMusic;
			break;
			
		case MusicTrack.None:
			_music = null;
			break;
		}
		
		// Track and clip are set even while music is off, so ToggleMusic can resume the right
		// track later.
		_track = track;
		audio.clip = _music;
		audio.loop = true;
		
		// fade in
		if (Manager<GlobalData>.Instance.MusicOn)
		{
			audio.Play();
	
			// With no clip there is no fade-in, and the volume stays where the fade-out left it.
			if (_music != null)
			{
				while (audio.volume < 1.0f)
				{
					audio.volume += 0.05f;
					if (audio.volume > 1.0f)
					{
						audio.volume = 1.0f;
					}
					yield return new WaitForSeconds(0.05f);
				}
			}
		}
	}
}
