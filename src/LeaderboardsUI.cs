/*
 * Draws a leaderboards screen with immediate-mode GUI. Start tells the top and bottom sliding
 * panels to appear, and the header and footer textures follow those panels. Three buttons either
 * return to the main menu or open leaderboards or achievements. Each button plays a sound and sets
 * _showing, which greys out all three buttons. The show coroutines wait 0.2 s, call the GameCenter
 * manager and then clear the flag.
 */
using UnityEngine;
using System.Collections;

public class LeaderboardsUI : MonoBehaviour
{
	public GUISkin skin;
	
	public Rect leaderboardButtonRect;
	
	public Rect achievementsButtonRect;
	
	public AudioClip selectedSound;

	public Texture2D headerTexture;
	
	public Texture2D footerTexture;
	
	public ScanlineEffect scanlineEffect;
	
	public SlidingUIPanel topPanel;
	
	public SlidingUIPanel bottomPanel;
	
	private bool _showing = false;
	
	// Use this for initialization
	void Start () 
	{
		_showing = false;
		topPanel.Appear(0.25f);
		bottomPanel.Appear(0.25f);
	}
	
	void OnGUI()
	{
        GUIEx.BeginScaling();
		GUI.skin = skin;
		
		GUI.DrawTexture(new Rect(0, topPanel.UIPosition.y, 1024, 128), headerTexture);
		
		// The footer is drawn 640 units below the bottom panel's position, on the scaled 1024x768
		// canvas.
		GUI.DrawTexture(new Rect(0, bottomPanel.UIPosition.y + 640, 1024, 128), footerTexture);
		
		
		GUI.enabled = !_showing;
		
		if (scanlineEffect.Button( new Rect(20, bottomPanel.UIPosition.y + 680, 80, 80), "Home"))
		{
			Manager<AudioManager>.Instance.Play(selectedSound);
			Application.LoadLevel("mainmenu");
			_showing = true;
		}
		
		Rect myRect = leaderboardButtonRect;
		// Button rects are stored relative to the bottom panel, so the buttons slide along with
		// it.
		myRect.y += bottomPanel.UIPosition.y;
		
		if (scanlineEffect.Button(myRect, "Show Leaderboards"))
		{
			Manager<AudioManager>.Instance.Play(selectedSound);
			StartCoroutine("_ShowLeaderboards");
			_showing = true;
		}
		
		myRect = achievementsButtonRect;
		myRect.y += bottomPanel.UIPosition.y;
		if (scanlineEffect.Button (myRect, "Show Achievements"))
		{
			Manager<AudioManager>.Instance.Play(selectedSound);
			StartCoroutine("_ShowAchievements");
			_showing = true;
		}
		
        GUIEx.EndScaling();
	}
	
	IEnumerator _ShowLeaderboards()
	{
		yield return new WaitForSeconds(0.2f);
		Manager<GameCenter>.Instance.ShowLeaderboards();
		_showing = false;
	}
	
	IEnumerator _ShowAchievements()
	{
		yield return new WaitForSeconds(0.2f);
		Manager<GameCenter>.Instance.ShowAchievements();
		_showing = false;
	}
}
