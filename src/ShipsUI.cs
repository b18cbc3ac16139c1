/*
 * Pages through ship spec entries, where each page pairs shipInfoText[i] with shipImageTexture[i].
 * PreparePage loads that pair into _lines and _shipTexture. OnGUI draws the current page, a row of
 * indicator lights, and back and forward buttons. Stepping past either end leaves for the data
 * archives scene instead of wrapping.
 */
using UnityEngine;

public class ShipsUI : MonoBehaviour 
{
	public GUISkin skin;
	public Texture2D backgroundTexture;
	public ScanlineEffect scanlineRenderer;
	
	public Texture2D[] shipImageTexture;
	public TextAsset[] shipInfoText;

	public Texture2D lightOn;
	public Texture2D lightOff;
	
	public AudioClip blipSound;
	
	private int _pageNo;
	private string[] _lines;
	private Texture2D _shipTexture;
	
	// Use this for initialization
	void Start () 
	{
		PreparePage(0);
	}
	
	private void PreparePage(int pageNo)
	{
		// Page numbers index both arrays, so shipImageTexture needs at least as many entries as
		// shipInfoText.
		_lines = shipInfoText[pageNo].text.Split ('\n');
		_shipTexture = shipImageTexture[pageNo];
	}
	
	void OnGUI()
	{
		GUI.skin = skin;
		        
        GUIEx.BeginScaling();
		
		GUI.DrawTexture(new Rect(0, 0, 1024, 768), backgroundTexture);
		
		scanlineRenderer.LabelShadow(new Vector2(350, 70), "FILE : ALLIANCE_VESSEL_SPECS");
		
		if (GUI.Button(new Rect(20, 680, 80, 80), "Home"))
		{
			Manager<AudioManager>.Instance.Play(blipSound);
			Application.LoadLevel("mainmenu");
		}
		
		ShowPage();
		
		if (GUI.Button(new Rect(50, 50, 100, 60), "<<"))
		{
			Manager<AudioManager>.Instance.Play(blipSound);
			if (_pageNo > 0)
			{
				_pageNo--;
				PreparePage(_pageNo);
			}
			else
			{
				BackToMenu();
			}
		}
		
		if (GUI.Button(new Rect(874, 50, 100, 60), ">>"))
		{
			Manager<AudioManager>.Instance.Play(blipSound);
			// With 3 pages, pressing >> on index 2 fails the check 2 < 2 and leaves the scene.
			if (_pageNo < shipInfoText.Length - 1)
			{
				_pageNo++;
				PreparePage(_pageNo);
			}
			else
			{
				BackToMenu();
			}
		}
		
		int posX = 660;
		// One light is drawn per page, 26 units apart from x=660, and the current page uses
		// lightOn.
		for(int i = 0; i < shipInfoText.Length; i++)
		{
			scanlineRenderer.DrawTexture(new Rect(posX, 70, 24, 24), i == _pageNo ? lightOn : lightOff);
			posX += 26;
		}

        GUIEx.EndScaling();
	}
	
	private void ShowPage()
	{
		for(int i = 0; i < _lines.Length; i++)
		{
			scanlineRenderer.LabelShadow(new Vector2(70, 150 + i * 30), _lines[i]);
		}
		
		// A null texture just skips the image, so text-only pages still display.
		if (_shipTexture != null)
		{
			scanlineRenderer.DrawTexture(new Rect(620, 445, 256, 192), _shipTexture);
		}
	}
	
	private void BackToMenu()
	{
		Application.LoadLevel("data_archives");
	}
}
