/*
 * Presents a paged story. PreparePage splits pageText[_pageNo] into lines. DisplayPage draws those
 * lines lineSpacing apart from y=110, together with the imageTexture and imagePositionRect entries
 * for the same page index. Back and forward buttons step through the pages. Stepping past either
 * end calls BackToMenu, which disables the buttons through _showUI and then loads the data
 * archives.
 */
using UnityEngine;

public class StoryUI : MonoBehaviour 
{
	public Texture2D backgroundTexture;
	public GUISkin skin;
	
	public AudioClip blipSound;
	public Texture2D lightOn;
	public Texture2D lightOff;
	
	public TextAsset[] pageText;
	public Texture2D[] imageTexture;
	
	public Rect[] imagePositionRect;
	public Color imageTintColor;
	
	public int lineSpacing;
	
	public ScanlineEffect _scanlineRenderer;
	
	private int _pageNo;
	private string[] _page;
	
	private float _dimRow;
	
	private bool _showUI = true;
	
	// Use this for initialization
	void Start () 
	{
		_pageNo = 0;
		PreparePage(_pageNo);
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	void OnGUI()
	{
		GUI.skin = skin;
		
        GUIEx.BeginScaling();
		
		GUI.DrawTexture(new Rect(0, 0, 1024, 768), backgroundTexture);
		_scanlineRenderer.LabelShadow(new Vector2(350, 70), "FILE : NAUTILID_INVASION");
		
		DisplayPage();
		
		// GUI.enabled is set after DisplayPage, so once _showUI is false only the buttons and
		// lights that follow are greyed out.
		GUI.enabled = _showUI;
		
		if (GUI.Button(new Rect(20, 680, 80, 80), "Home"))
		{
			Manager<AudioManager>.Instance.Play(blipSound);
			Application.LoadLevel("mainmenu");
		}
		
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
			if (_pageNo < pageText.Length - 1)
			{
				_pageNo++;
				PreparePage(_pageNo);
			}
			else
			{
				BackToMenu();
			}
		}
		
		// Lights start at x=584 and are 26 apart; for example, page index 2 lights the one at
		// x=636.
		int posX = 584;
		for(int i = 0; i < pageText.Length; i++)
		{
			_scanlineRenderer.DrawTexture(new Rect(posX, 70, 24, 24), i == _pageNo ? lightOn : lightOff);
			posX += 26;
		}

        GUIEx.EndScaling();
	}
	
	private void DisplayPage()
	{
		int y = 110;
		
		foreach(string s in _page)
		{
			_scanlineRenderer.LabelShadow(new Vector2(80, y), s);
			y += lineSpacing;
		}
		
		// imageTexture and imagePositionRect must each have an entry for every page index.
		_scanlineRenderer.DrawTexture(imagePositionRect[_pageNo], imageTexture[_pageNo]);
	}
	
	private void PreparePage(int pageNo)
	{
		_page = pageText[pageNo].text.Split ('\n');
	}
	
	private void BackToMenu()
	{
		_showUI = false;
		Application.LoadLevel("data_archives");
	}
}
