/*
 * Runs in-battle hint pages through a coroutine started from Start, unless GlobalData marks the
 * tutorial done, or from Restart. The coroutine waits until team 0 is acting, input is in
 * ChooseAction, the battle timer is unpaused and the player has been idle for 3 s, then shows the
 * next page in a GUI window. Showing a page pauses the timer and turns off input checks. The
 * window's OK button restores both and clears _shown, which lets the coroutine advance and save
 * the page number. After the last page it marks the tutorial done, and with two players it shows
 * nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialSystem : MonoBehaviour 
{	
	public TextAsset[]	tutorialInfo;
	public TextAsset[]	tutorialInfoPC;
	public Vector2[]	tutorialPosition;
	public GUISkin		skin;
	
	public BattleManager battleManager;
	public InputManager inputManager;
	
	private bool _shown = false;
	
	private int _pageNo;
	
	private Rect _tutRect;
	private List<string> _tutText;
	
	// Use this for initialization
	void Start () 
	{
		// Starting from the saved page lets an interrupted tutorial pick up where it stopped.
		_pageNo = Manager<GlobalData>.Instance.TutorialPageNo;
		if (Manager<GlobalData>.Instance.TutorialDone == false)
		{
			StartCoroutine(_ShowNextPage());
		}
	}
	
	public void Restart()
	{
		_pageNo = 0;
		
		Manager<GlobalData>.Instance.TutorialDone = false;
		Manager<GlobalData>.Instance.TutorialPageNo = 0;
		Manager<GlobalData>.Instance.Save();
		StartCoroutine(_ShowNextPage());
	}
	
	void OnGUI()
	{
		GUI.depth = 25;
		if (!_shown) 
		{
			return;
		}
		        
        GUIEx.BeginScaling();

		GUI.skin = skin;
				
		// The first text line becomes the window title; the hint count uses tutorialInfo's length,
		// while the text itself comes from tutorialInfoPC.
		GUI.Window(0, _tutRect, ShowTutText, string.Format ("{0}   (Hint {1} of {2})", _tutText[0], _pageNo+1, tutorialInfo.Length));
		
        GUIEx.EndScaling();
	}
	
	void ShowTutText(int windowId)
	{
		for(int i = 1; i < _tutText.Count; i++)
		{
			GUI.Label(new Rect(15, 20 + i * 22, _tutRect.width, 25), _tutText[i]);
		}
		
		if (GUI.Button(new Rect(_tutRect.width - 90, _tutRect.height - 70, 80, 60), "OK"))
		{
			battleManager.PauseTimer = false;
			inputManager.CheckInput = true;
			_shown = false;
		}
	}
	
	IEnumerator _ShowNextPage()
	{
		Debug.Log ("Start hints");
		
		if (Manager<GlobalData>.Instance.NoOfPlayers != 2)
		{
			while(_pageNo < tutorialInfo.Length)
			{
				yield return new WaitForSeconds(0.5f);
				
				while (battleManager.CurrentTeamIndex != 0)
				{
					yield return new WaitForSeconds(0.2f);
				}
	
				while (inputManager.InputContext != InputContext.ChooseAction)
				{
					yield return new WaitForSeconds (0.1f);
				}
				
				while (battleManager.PauseTimer)
				{
					yield return new WaitForSeconds(0.1f);
				}
				
				while (inputManager.IdleTime < 3.0f)
				{
					yield return new WaitForSeconds(0.1f);
				}
				
				// The team is checked again because it may have changed during the later waits.
				if (battleManager.CurrentTeamIndex == 0)
				{
					Debug.Log ("Show page " + _pageNo);
					
					_tutText = new List<string>(tutorialInfoPC[_pageNo].text.Split ('\n'));
					
					_tutRect = new Rect(tutorialPosition[_pageNo].x, tutorialPosition[_pageNo].y, 500, 200);
					_shown = true;
					inputManager.CheckInput = false;
					battleManager.PauseTimer = true;
					
					while (_shown) { yield return new WaitForSeconds(0.1f); }
					
					_pageNo ++;
					
					Manager<GlobalData>.Instance.TutorialPageNo = _pageNo;
					Manager<GlobalData>.Instance.Save();
					
					yield return new WaitForSeconds(2.0f);
				}
			}
			
			Manager<GlobalData>.Instance.TutorialDone = true;
			Manager<GlobalData>.Instance.Save();
		}
	}
}
