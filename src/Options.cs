/*
 * Shows the options panel on start and lets the player switch music and sound effects each GUI
 * frame; closing saves the global settings and slides the panel away. The music toggle does not
 * set MusicOn itself but goes through the MusicMixer, which flips the flag and stops or resumes
 * playback.
 */
using UnityEngine;

public class Options : MonoBehaviour 
{
	private const string destinationURL = "http://itunes.apple.com/app/example-game/id000000000";
	
	public SlidingUIPanel		panel;
	public GUISkin				skin;
	public AudioClip			selectedSound;
	
	private MusicMixer 			_mixer;
	
	// initialisation
	void Start()
	{
		panel.Appear();
		GameObject go = GameObject.Find("MusicMixer");
		// If no MusicMixer object is in the scene, _mixer stays null and clicking the music toggle
		// changes nothing, since MusicOn is only flipped by the mixer.
		if (go != null)
		{
			_mixer = go.GetComponent<MusicMixer>(); 
		}
	}

	// close the 'options' UI, exit the 'options' scene
	public void Close()
	{
		Manager<GlobalData>.Instance.Save();
		panel.Disappear();
		Destroy(gameObject, 0.5f);
	}
	
	void OnGUI()
	{
		GUI.skin = skin;
		GUIEx.BeginScaling();
		int labelOffset = 350;
		
		// toggles
		bool on = GUI.Toggle(new Rect(labelOffset, panel.UIPosition.y, 200, 50), Manager<GlobalData>.Instance.MusicOn, "Music");
		if (on != Manager<GlobalData>.Instance.MusicOn)
		{
			Debug.Log("Toggle music");
			if (_mixer != null)
			{
				_mixer.ToggleMusic();
			}
		}

		bool fx = GUI.Toggle(new Rect(labelOffset + 250, panel.UIPosition.y, 200, 50), Manager<GlobalData>.Instance.SfxOn, "Sound Effects");
		Manager<GlobalData>.Instance.SfxOn = fx;
		
		GUIEx.EndScaling();
	}
}
