/*
 * Shows a single modal window built from a prefab, either a Yes/No confirmation or an OK message
 * box, and exposes it through the static Instance. The caller calls Display from its OnGUI each
 * frame, polls Result until a button sets it, and then calls End, which destroys the object and
 * clears Instance.
 */
using UnityEngine;

public class ConfirmDialog : MonoBehaviour 
{
    /// <summary>
    /// Holds only the most recently shown dialog; End sets it back to null.
    /// </summary>
    public static ConfirmDialog Instance;

    public GUISkin skin;
    public SlidingUIPanel panel;

    [HideInInspector]
    public string Title, Message;

    [HideInInspector]
    public ConfirmResult Result;

    enum Mode
    {
        Dialog,
        MessageBox
    }

    Mode _mode = Mode.Dialog;

    /// <summary>
    /// Awake has already run during Instantiate, so Result is None before the title, message and
    /// mode are set here.
    /// </summary>
    public static ConfirmDialog Show(GameObject prefab, string title, string message)
    {
        GameObject newDialog = Instantiate(prefab) as GameObject;
        ConfirmDialog dialog = newDialog.GetComponent<ConfirmDialog>();
        dialog.Title = title;
        dialog.Message = message;
        dialog.SetDialogMode();

        Instance = dialog;

        return dialog;
    }

    public static ConfirmDialog ShowMessage(GameObject prefab, string title, string message)
    {
        GameObject newDialog = Instantiate(prefab) as GameObject;
        ConfirmDialog dialog = newDialog.GetComponent<ConfirmDialog>();
        dialog.Title = title;
        dialog.Message = message;
        dialog.SetMessageBoxMode();

        Instance = dialog;

        return dialog;
    }


	void Awake () 
    {
        Result = ConfirmResult.None;
	}
	
	void Start ()
    {
        // The sliding panel supplies the window position that Display reads from UIPosition.
        panel.Appear();
    }

    public void Display()
    {
		GUISkin oldSkin = GUI.skin;
        GUI.skin = skin;
        // Once a button sets Result the window is no longer drawn, even before the caller calls
        // End.
        if (Result == ConfirmResult.None)
            GUI.Window(1, new Rect(panel.UIPosition.x, panel.UIPosition.y, 400, 180), _WindowFunc, Title);
		
		// Restores the caller's skin, so the dialog's skin does not leak into later GUI calls.
		if (oldSkin != null)
			GUI.skin = oldSkin;
    }

    public void End()
    {
        Destroy(this.gameObject);
        Instance = null;
    }

    /// <summary>
    /// Lays out the message and the buttons for the current mode; each click sets Result, which the
    /// caller reads on later frames.
    /// </summary>
    void _WindowFunc(int id)
    {
        GUIEx.LabelDropShadow(new Rect(10, 50, 380, 90), Message, null, Color.white);

        if (_mode == Mode.Dialog)
        {
            if (GUI.Button(new Rect(80, 120, 80, 60), "Yes"))
            {
                Result = ConfirmResult.Yes;
            }
            if (GUI.Button(new Rect(240, 120, 80, 60), "No"))
            {
                Result = ConfirmResult.No;
            }
        }
        else if (GUI.Button(new Rect(160, 120, 80, 60), "OK"))
        {
            Result = ConfirmResult.OK;
        }
    }

    public void SetDialogMode()
    {
        Debug.Log("set dialog mode");
        _mode = Mode.Dialog;
    }

    public void SetMessageBoxMode()
    {
        Debug.Log("set message box mode");
        _mode = Mode.MessageBox;
    }

}
