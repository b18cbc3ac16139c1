/*
 * Keeps a short combat log on a sliding panel. AddMessage queues coloured lines and Update counts
 * each line's timer down, fading it over its last second. OnGUI draws the newest lines over a
 * background texture. Begin and end combat events slide the panel in and out, and Start must run
 * before AddMessage, because Start creates the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombatConsole : MonoBehaviour
{
	public GUISkin skin;
	public Texture2D backgroundTexture;

	class CombatMessage
	{
		public string Message;
		public Color Color;
		public float Timer;
	}

	SlidingUIPanel _panel;
	List<CombatMessage> _messages;

	void Start()
	{
		_messages = new List<CombatMessage>();
		_panel = GetComponent<SlidingUIPanel>();
		
		Manager<PubSub>.Instance.Subscribe(GameEvent.OnBeginCombat,gameObject);
		Manager<PubSub>.Instance.Subscribe(GameEvent.OnEndCombat,gameObject);
	}

	void OnDestroy()
	{
		if (Manager<PubSub>.Exists)
			Manager<PubSub>.Instance.Unsubscribe(gameObject);
	}

	void OnBeginCombat()
	{
		_panel.Appear();
	}

	void OnEndCombat()
	{
		_panel.Disappear();
	}

	public void AddMessage(string message, Color color)
	{
		CombatMessage msg = new CombatMessage();
		msg.Message = message;
		msg.Color = color;
		// A line stays fully opaque for four seconds; from timer 1 down to 0 its alpha equals the
		// timer, for example 0.5 half a second before it ends.
		msg.Timer = 5.0f;
		_messages.Add(msg);
		
		// Only five lines are kept, so a sixth message drops the oldest one.
		if (_messages.Count > 5)
			_messages.RemoveAt(0);
	}

	void Update()
	{
		foreach (CombatMessage message in _messages)
		{
			message.Timer -= Time.deltaTime;

			// Alpha
            if (message.Timer < 1.0f)
				message.Color.a = message.Timer;
		}
	}

	void OnGUI()
	{
		if (_panel.Visibility == SlidingPanelUIState.Invisible)
			return;
		
		GUIEx.BeginScaling();
		GUI.skin = skin;
		
		GUI.DrawTexture(new Rect(_panel.UIPosition.x,_panel.UIPosition.y,600,100),backgroundTexture);

		int count = 0;
		// The newest message is drawn lowest, at the panel's y plus 76, and each older one 18
		// pixels higher.
		int yPos = (int)_panel.UIPosition.y +76;
		for (int i=_messages.Count-1 ; i>=0 ; i--)
		{
			GUI.color = _messages[i].Color;
			GUI.Label(new Rect(212, yPos, 600, 20), _messages[i].Message);
			yPos -= 18;

			count++;
			if (count==5)
				break;
		}
		
		GUIEx.EndScaling();
	}
}
