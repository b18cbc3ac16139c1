/*
 * Shows a centred combat banner. Activate resets the banner to half scale and full white, and each
 * frame Update grows the scale by 3 percent, re-centres it and fades alpha by elapsed time. Once
 * alpha reaches zero, OnGUI stops drawing.
 */
using UnityEngine;

public class CombatMessage : MonoBehaviour 
{
	public Texture2D combatTexture;

	private Rect _dest;
	private bool _active;

	private Color _color;
	private float _alpha;

	private float _combatScale = 0.5f;

	void Start()
	{
		_active = false;
	}

	void Update()
	{
		_combatScale *= 1.03f;
		SetRect();

		_alpha -= Time.deltaTime;
		if (_alpha > 0)
			_color.a = _alpha;
		else
			_active = false;
	}

	public void Activate()
	{
		_combatScale = 0.5f;
		SetRect();

		_alpha = 1.0f;
		_color = Color.white;
		_active = true;
	}

	private void OnGUI()
	{
		if (_active)
		{
			GUI.color = _color;
			GUI.DrawTexture(_dest, combatTexture);
		}
	}

	void SetRect()
	{
		_dest.width = (int)(combatTexture.width * _combatScale);
		_dest.height = (int)(combatTexture.height * _combatScale);

		_dest.x = (Screen.width - _dest.width)/2;
		_dest.y = (Screen.height - _dest.height)/2;
	}
}
