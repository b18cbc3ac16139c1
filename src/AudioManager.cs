using UnityEngine;

/// <summary>
/// Handles all game specific sounds / music
/// </summary>
public class AudioManager : MonoBehaviour
{
	AudioSource audioSource;

	#region MonoBehaviour
	void Awake()
	{
		// Add our own audio source
		audioSource = gameObject.AddComponent<AudioSource>();
	}
	#endregion
	#region Functions
	public void Play(AudioClip clip)
	{
		// Sound effects are skipped entirely when the global SFX setting is off.
		if (Manager<GlobalData>.Instance.SfxOn)
		{
			// PlayOneShot lets clips overlap on the single source.
			audioSource.PlayOneShot(clip);
		}
	}
	#endregion
}
