/*
 * Shows a text spinner while a long operation runs. It subscribes to OnStartWaiting and
 * OnEndWaiting, whose handlers switch _show on and off. On destroy it unsubscribes, but only if
 * PubSub still exists.
 */
using UnityEngine;

public class WaitIndicator : MonoBehaviour {
	
	const string spinner = "|/-\\|/-\\";
	
	public Rect position;
	public GUISkin skin;
	
	private bool _show = false;
	private float _timer = 0.0f;
	
	// Use this for initialization
	void Start () 
	{
		Manager<PubSub>.Instance.Subscribe(GameEvent.OnStartWaiting, gameObject);
		Manager<PubSub>.Instance.Subscribe(GameEvent.OnEndWaiting, gameObject);
	}
	
	void OnDestroy()
	{
		if (Manager<PubSub>.Exists)
		{
			Manager<PubSub>.Instance.Unsubscribe(gameObject);
		}
	}
	
	void OnStartWaiting()
	{
		_show = true;
	}
	
	void OnEndWaiting()
	{
		_show = false;
	}
	
	void Update()
	{
		_timer += Time.deltaTime * 8.0f;
	}
	
	void OnGUI()
	{
		if (_show)
		{
            GUIEx.BeginScaling();
			GUI.skin = skin;
			// _timer advances 8 per second, so the eight-character spinner completes about one
			// loop per second.
			GUI.Label(position, spinner.Substring((int)_timer % 8, 1));
            GUIEx.EndScaling();
		}
	}
}
