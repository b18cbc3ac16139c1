/*
 * Starts loading the battle scene in the background and switches the music to gameplay, then draws
 * a pulsing, downward-drifting loading label with a spinning character.
 */
using UnityEngine;

public class LoadBattleScene : MonoBehaviour {

	private const string twirl = "|/-\\|/-\\";
	public GUISkin skin;

	private float timer = 0;
	private float y = 10;
	void Start () {
		Application.LoadLevelAsync("battle");
		MusicMixer m = GameObject.Find("MusicMixer").GetComponent<MusicMixer>();
		m.Play(MusicTrack.Gameplay);
	}
	
	void Update () {
		timer += Time.deltaTime * 8;
	}

	void OnGUI () {
		GUI.skin = skin;
		GUI.color = new Color(0.27f, 0.5f, 0.7f, Mathf.PingPong(Time.time, 1));
		GUIEx.BeginScaling();
		y += Time.deltaTime * 2;
		// timer grows 8 per second, so the character steps through all eight twirl frames about
		// once a second.
		char twirlChar = twirl[(int)timer % twirl.Length];
		GUI.Label(new Rect(10,y,300,50), "...Loading..." + twirlChar);
		GUIEx.EndScaling();
	}

}
