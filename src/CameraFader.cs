/*
 * Fades a coloured full-screen overlay in over _fadeTime seconds, survives scene loads, and fades
 * back out once a different scene is active. Update moves _fadeLevel and OnGUI draws the overlay
 * with that value as its alpha.
 */
using UnityEngine;

public class CameraFader : MonoBehaviour
{
    public Color color;
    public Texture2D whiteTexture;
    public float _fadeTime;

    /// <summary>
    /// Phase flag: while negative the overlay fades in and then holds; once set non-negative it
    /// fades out. Only the sign is read.
    /// </summary>
    private float _delta = -1f;
    private float _fadeLevel = 0f;

    private string _initialSceneName;

    public delegate void OnFadeCompleteDelegate();
    public OnFadeCompleteDelegate OnFadeComplete;


    void Awake()
    {
        _initialSceneName = Application.loadedLevelName;
        DontDestroyOnLoad(this.gameObject);
    }

    void Update()
    {
        if (_delta < 0)
        {
            if (_fadeLevel < 1)
            {
                // With _fadeTime 2, a 0.5 s frame adds 0.25 to the level.
                _fadeLevel += Time.deltaTime / _fadeTime;

                // The callback runs once, before the overshoot is clamped, because the next frames
                // fail the level-below-one test.
                if (_fadeLevel >= 1)
                {
                    if (OnFadeComplete != null)
                        OnFadeComplete();
                    _fadeLevel = 1f;
                }
            }
            else if (Application.loadedLevelName != _initialSceneName)
            {
                // Only happens after the fade-in is complete.
                _delta = 1;
            }
        }
        else
        {
            _fadeLevel -= Time.deltaTime / _fadeTime;

            if (_fadeLevel < 0f)
            {
                // Runs when the level drops below zero, ending the fade-out.
                Destroy(this.gameObject);
            }
        }
    }

    void OnGUI()
    {
        GUI.depth = -100;
        color.a = _fadeLevel;
        GUI.color = color;

        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), whiteTexture);
        GUI.color = Color.white;
    }
}
