/*
 * Shows a static intel screen. Start splits a text asset into lines once, and OnGUI draws them as
 * shadowed labels 25 units apart, starting at y=150. Buttons lead to the main menu or the data
 * archives, and each plays a blip.
 */
using UnityEngine;

public class NautilidUI : MonoBehaviour 
{
	public GUISkin skin;
	public Texture2D backgroundTexture;
	public ScanlineEffect scanlineEffect;
	public TextAsset nautilidInfoText;
		
	public AudioClip blipSound;
	
	private string[] _lines;
	
	// Use this for initialization
	void Start () 
	{
		// The text is split only on '\n', so with CRLF text a '\r' stays at the end of each line.
		_lines = nautilidInfoText.text.Split ('\n');
	}
	
	void OnGUI()
	{
		GUI.skin = skin;
        GUIEx.BeginScaling();
		
		GUI.DrawTexture(new Rect(0, 0, 1024, 768), backgroundTexture);
		
		if (GUI.Button(new Rect(20, 680, 80, 80), "Home"))
		{
			Manager<AudioManager>.Instance.Play(blipSound);
			Application.LoadLevel("mainmenu");
		}
		
		scanlineEffect.LabelShadow(new Vector2(350, 70), "FILE : NAUTILID_INTEL");
		for(int i = 0; i < _lines.Length; i++)
		{
			scanlineEffect.LabelShadow(new Vector2(150, 150 + i * 25), _lines[i]);
		}
		
        if (GUI.Button(new Rect(50, 50, 100, 60), "<<"))
		{
			Manager<AudioManager>.Instance.Play(blipSound);
            Application.LoadLevel("data_archives");
		}

        GUIEx.EndScaling();
	}
}
