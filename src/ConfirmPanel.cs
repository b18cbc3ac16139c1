/*
 * Shows a sliding panel with cancel and confirm buttons and records the user's choice in the
 * public state field, which callers can read. Show slides the panel in and sets Confirming. A
 * click then sets Confirmed or Cancelled and slides it out, while Hide resets state to None. OnGUI
 * draws nothing while the panel is invisible.
 */
using UnityEngine;

public class ConfirmPanel : MonoBehaviour 
{
    public Texture2D backgroundTexture;
    public GUISkin skin;
    public ConfirmState state;

    public enum ConfirmState
    {
        None,
        Confirming,
        Confirmed,
        Cancelled
    }

    private SlidingUIPanel _panel;

    void Start () 
    {
        // Show, Hide and OnGUI all use the SlidingUIPanel on this same object.
        _panel = GetComponent<SlidingUIPanel>();
	}
	
	void Update () 
    {
	}

    public void Show()
    {
        _panel.Appear();
        state = ConfirmState.Confirming;
    }

    public void Hide()
    {
        _panel.Disappear();
        state = ConfirmState.None;
    }

    void OnGUI()
    {
        if (_panel.Visibility == SlidingPanelUIState.Invisible)
            return;

        GUI.skin = skin;
        if (GUI.Button(new Rect(_panel.UIPosition.x, _panel.UIPosition.y, 80, 80), string.Empty, skin.GetStyle("CancelButton")))
        {
            // Clicks only count while Confirming, so a second click during the slide-out can't
            // change the outcome.
            if (state == ConfirmState.Confirming)
            {
                state = ConfirmState.Cancelled;
                _panel.Disappear();
            }
            
        }

        // Both buttons are 80 by 80 and follow the panel's sliding position. Confirm sits 108
        // units right of cancel.
        if (GUI.Button(new Rect(_panel.UIPosition.x + 108, _panel.UIPosition.y, 80, 80), string.Empty, skin.GetStyle("ConfirmButton")))
        {
            if (state == ConfirmState.Confirming)
            {
                state = ConfirmState.Confirmed;
                _panel.Disappear();
            }
        }
    }
}
