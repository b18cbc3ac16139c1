/*
 * A coroutine moves a row index down one 20-pixel band per frame. Labels whose y falls in the
 * current band are shifted 2 pixels right and tinted with dimColor. Textures and buttons get a
 * random alpha flicker instead, and every draw call resets GUI.color to white afterwards.
 */
using UnityEngine;
using System.Collections;

// draws GUI labels, textures and buttons with a scanline that moves down the screen, dimming and offsetting what it passes
public class ScanlineEffect : MonoBehaviour 
{
	public Color imageTintColor;
	public Color dimColor;
	
	private int _dimRow;
	
	// initialisation
	void Start () 
	{	
		_dimRow = 0;
		StartCoroutine(_Scan());	
	}

	public void Label(Vector2 pos, string text)
	{
		// Width reaches to x = 1024 and height is fixed at 30.
		Rect totalPos = new Rect(pos.x, pos.y, 1024 - pos.x, 30);
		
		// Bounds are strict here: with _dimRow 3 the band is y between 60 and 80 exclusive, so a
		// label at y 60 is not dimmed, while LabelShadow includes both ends.
		if (pos.y > _dimRow * 20 && pos.y < (_dimRow+1)*20)
		{
			totalPos.x += 2;
			GUI.color = dimColor;
		}
		GUI.Label(totalPos, text);
		GUI.color = Color.white;
	}
	
	public void LabelShadow(Vector2 pos, string text)
	{
		Rect shadowPos = new Rect(pos.x + 1, pos.y + 1, 1024 - pos.x, 30);
		GUI.color = Color.black;
		GUI.Label(shadowPos, text);
		
		// The label itself is drawn at pos, one pixel up and left of its black shadow.
		Rect totalPos = shadowPos;
		totalPos.x -= 1;
		totalPos.y -= 1;
		if (pos.y >= _dimRow * 20 && pos.y <= (_dimRow+1)*20)
		{
			// at level? then offset and dim
			totalPos.x += 2;
			GUI.color = dimColor;
		}
		else
		{
			GUI.color = Color.white;
		}
		GUI.Label(totalPos, text);
		GUI.color = Color.white;
	}
	
	public void LabelShadow(Vector2 pos, string text, Color color)
	{
		Rect shadowPos = new Rect(pos.x + 1, pos.y + 1, 1024 - pos.x, 30);
		GUI.color = Color.black;
		GUI.Label(shadowPos, text);
		
		Rect totalPos = shadowPos;
		totalPos.x -= 1;
		totalPos.y -= 1;
		if (pos.y >= _dimRow * 20 && pos.y <= (_dimRow+1)*20)
		{
			// at level? then offset and dim
			totalPos.x += 2;
			Color dimmedColor;
			// Each channel is multiplied by dimColor and alpha is kept at 1; red (1,0,0) with
			// dimColor (0.5,0.5,0.5) gives (0.5,0,0).
			dimmedColor.a = 1.0f;
			dimmedColor.r = color.r * dimColor.r;
			dimmedColor.b = color.b * dimColor.b;
			dimmedColor.g = color.g * dimColor.g;
			GUI.color = dimmedColor;
		}
		else
		{
			GUI.color = color;
		}
		GUI.Label(totalPos, text);
		GUI.color = Color.white;
	}
	
	public void DrawTexture(Rect pos, Texture image)
	{
		Color tv = imageTintColor;
		tv.a += Random.Range(-0.05f, 0.05f);
		GUI.color = tv;
		GUI.DrawTexture(pos, image);
		GUI.color = Color.white;
	}
	
	public bool Button(Rect rect, GUIContent content, GUIStyle style)
	{
		Color tv = Color.white;
		tv.a -= Random.Range(0.0f, 0.25f);
		GUI.color = tv;
		bool ret = GUI.Button(rect, content, style);
		GUI.color = Color.white;
		
		return ret;
	}

	public bool Button(Rect rect, string content, GUIStyle style)
	{
		Color tv = Color.white;
		tv.a -= Random.Range(0.0f, 0.25f);
		GUI.color = tv;
		bool ret = GUI.Button(rect, content, style);
		GUI.color = Color.white;
		
		return ret;
	}
	
	public bool Button(Rect rect, string content)
	{
		Color tv = Color.white;
		tv.a -= Random.Range(0.0f, 0.25f);
		GUI.color = tv;
		bool ret = GUI.Button(rect, content);
		GUI.color = Color.white;
		
		return ret;
	}
	
	// keep this one private
	private IEnumerator _Scan()
	{
		while (true)
		{
			yield return new WaitForEndOfFrame();
			
			_dimRow++;
			// Rows 0 to 35 cover y up to 720 before the sweep restarts at the top.
			if (_dimRow > 35)
			{
				_dimRow = 0;
			}
		}
	}
}
