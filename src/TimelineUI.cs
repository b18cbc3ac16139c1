/*
 * Shows a scrollable timeline. Start splits the text asset into lines. Each OnGUI call draws up to
 * 16 lines, 30 units apart, starting at _baseLine, and a vertical slider chooses _baseLine.
 * Buttons leave for the main menu or the data archives.
 */
using UnityEngine;

public class TimelineUI : MonoBehaviour 
{
	public GUISkin skin;
	public Texture2D backgroundTexture;
	public ScanlineEffect scanlineRenderer;
	public TextAsset timelineText;
	public AudioClip blipSound;
	
	private string[] _lines;
	private int _baseLine;
	private float _sliderPos;
	
	// Use this for initialization
	void Start () 
	{
		_lines = timelineText.text.Split ('\n');
		_baseLine = 0;
	}
	
	void OnGUI()
	{
		GUI.skin = skin;
		        
        GUIEx.BeginScaling();
		
		GUI.DrawTexture(new Rect(0, 0, 1024, 768), backgroundTexture);
		
		scanlineRenderer.LabelShadow(new Vector2(350, 70), "FILE : TIMELINE (1980-present)");

		if (GUI.Button(new Rect(20, 680, 80, 80), "Home"))
		{
			Manager<AudioManager>.Instance.Play(blipSound);
			Application.LoadLevel("mainmenu");
		}
		
		if (GUI.Button(new Rect(50, 50, 100, 60), "<<"))
		{
			Manager<AudioManager>.Instance.Play(blipSound);
			Application.LoadLevel("data_archives");
		}
		
		for(int i = 0; i < 16; i++)
		{
			int index = _baseLine + i;
			
			// Indexes past the end are skipped, so the last window of lines can be partly empty.
			if (index < _lines.Length)
			{
				scanlineRenderer.LabelShadow(new Vector2(70, 150 + i * 30), _lines[index]);
			}
		}
		
		_sliderPos = GUI.VerticalSlider(new Rect(920, 150, 60, 350), _sliderPos, 0, _lines.Length - 10);
		_baseLine = Mathf.RoundToInt(_sliderPos);
		
        GUIEx.EndScaling();
	}
}
