/*
 * Dims the whole screen by drawing a texture over it. Update eases the alpha toward a target that
 * Activate sets to half opacity and Deactivate sets to zero.
 */
using UnityEngine;

public class FullScreenFade : MonoBehaviour 
{
    public Texture2D blackTexture;
    Color color;
    float alphaLevel;
    float targetAlphaLevel;
    public float fadeSpeed;
    

    // Use this for initialization
    void Start () 
    {
        color = Color.white;
        color.a = 0.0f;
    }
    
    void OnGUI()
    {
        // An exact zero test works because Update clamps alpha onto the target, so a finished
        // fade-out lands on 0.0.
        if (color.a == 0.0f)
            return;

        GUI.depth = 10;
        GUI.color = color;
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackTexture);
    }

    void Update()
    {
        if (alphaLevel < targetAlphaLevel)
        {
            // With fadeSpeed 1, reaching 0.5 takes about half a second.
            alphaLevel += Time.deltaTime * fadeSpeed;

            if (alphaLevel > targetAlphaLevel)
                alphaLevel = targetAlphaLevel;

            color.a = alphaLevel;
        }
        else if (alphaLevel > targetAlphaLevel)
        {
            alphaLevel -= Time.deltaTime * fadeSpeed;

            if (alphaLevel < targetAlphaLevel)
                alphaLevel = targetAlphaLevel;

            color.a = alphaLevel;
        }
    }

    public void Activate()
    {
        targetAlphaLevel = 0.5f;
    }

    public void Deactivate()
    {
        targetAlphaLevel = 0;
    }
}
