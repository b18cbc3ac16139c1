/*
 * Shows credit lines one at a time, typing each one in a character at a time and then holding it
 * for timeForEachCredit seconds. After the last line it wraps back to the first. Update leaves the
 * hold timer alone while the _Expand coroutine has expanding set, so the hold only counts down
 * once a line is fully shown. OnGUI draws the revealed text plus a blinking block cursor.
 */
using UnityEngine;
using System.Collections;

public class Credits : MonoBehaviour
{
  public GUISkin skin;
  public TextAsset credits;
  public Texture whiteTexture;
  public Color textColor;
  public float timeForEachCredit;
  private string[] lines;
  private int currentLine;
  private int charCount;
  private float timer;
  private bool expanding;



  private void Start()
  {

    lines = credits.text.Split('\n');
    currentLine = 0;
    charCount = 0;
    timer = timeForEachCredit;
    StartCoroutine(_Expand());
  }

  private void Update()
  {
    if (expanding) return;

    timer -= Time.deltaTime;

    if (timer < 0.0f)
    {
      currentLine++;
      if (currentLine >= lines.Length)
      {
        currentLine = 0;
      }

      timer = timeForEachCredit;


      StartCoroutine(_Expand());
    }
  }

  private IEnumerator _Expand()
  {
    expanding = true;
    charCount = 0;
    // The loop reveals one more character about every 0.01 s; an empty line ends it at once.
    while (charCount < lines[currentLine].Length)
    {
      charCount++;
      yield return new WaitForSeconds(0.01f);
    }
    expanding = false;
  }

  private void OnGUI()
  {
    GUIEx.BeginScaling();

    GUI.skin = skin;
    GUI.color = textColor;

    // Takes the last charCount characters, so the text grows leftward from its end; "Music" with
    // charCount 2 shows "ic".
    string substr = lines[currentLine].Substring(lines[currentLine].Length - charCount);

    GUI.Label(new Rect(500, 740, 450, 30), substr, skin.GetStyle("CreditsLabel"));

    // Time.time * 2 truncated is even for half of each second, so the cursor shows for 0.5 s,
    // hides for 0.5 s.
    if ((int)(Time.time * 2.0f) % 2 == 0)
    {
      Vector2 sz = skin.GetStyle("CreditsLabel").CalcSize(new GUIContent(substr));
      GUI.DrawTexture(new Rect(936.0f - sz.x, 740, 12, 30), whiteTexture);
    }

    GUIEx.EndScaling();
  }


}
