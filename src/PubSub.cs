using UnityEngine;
using System.Collections.Generic;

 // an approximation of Observer pattern, to allow asynchronous communication between objects with neither holding a
 // reference to the other, just a little goodie to help avoid tight coupling where necessary.
public class PubSub : MonoBehaviour 
{
	/// <summary>
	/// Each subscriber is sent a message named after the event, so its handler method must be named
	/// exactly like the GameEvent member.
	/// </summary>
	private Dictionary<GameEvent, List<GameObject>> _subscribers;
	
	void Awake()
	{
		Debug.Log("PubSub is awake");
		_subscribers = new Dictionary<GameEvent, List<GameObject>>();
	}

	public void OnDestroy()
	{
		// After this, any Subscribe, Unsubscribe or Publish call throws.
		_subscribers = null;
	}
	
	// subscribe for change events associated with the game object
	public void Subscribe(GameEvent eventName, GameObject go)
	{
		if (!_subscribers.ContainsKey(eventName))
		{
			_subscribers.Add(eventName, new List<GameObject>());
		}
		
		// won't have duplicates
		if (!_subscribers[eventName].Contains(go))
		{
			_subscribers[eventName].Add(go);
		}
	}

    // i must be deleted as subscriber. game objects can be destroyed, so we need this
    public void Unsubscribe(GameObject go)
    {
		foreach (List<GameObject> subs in _subscribers.Values)
		{
			subs.Remove(go);
		}
    }
    
    // after a potential change, we can publish this event, and all subscribers will get it
    public void Publish(GameEvent eventName, object param)
    {
		if (_subscribers.ContainsKey(eventName))
		{
			// Handlers must not subscribe or unsubscribe for this same event while it is being
			// published, because changing the list mid-foreach throws. Destroyed objects must
			// unsubscribe first.
			foreach (GameObject go in _subscribers[eventName])
			{
				go.SendMessage(eventName.ToString(), param);
			}
		}
    }
}
