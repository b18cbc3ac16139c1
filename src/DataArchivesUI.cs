/*
 * Draws the data archives menu in a fixed 1024 by 768 layout inside GUIEx scaling: a background,
 * two shadowed labels, a Home button and one icon button per buttonRect entry. A click plays
 * blipSound and loads a scene, chosen by index in DoOption for the archive buttons.
 */
using UnityEngine;

public class DataArchivesUI : MonoBehaviour
{
		public GUISkin skin;
		/// <summary>
		/// Read at the same index as buttonRect, so this array and buttonText need at least as many
		/// entries as buttonRect.
		/// </summary>
		public Texture2D[] buttonIconTextures;
		public string[] buttonText;
		public Texture2D backgroundTexture;
		public AudioClip blipSound;
		public ScanlineEffect scanlineRenderer;
		
		public Rect[] buttonRect;
		
		private bool _disableUI;

		// Use this for initialization
		void Start()
		{
		}
	
		// Update is called once per frame
		void Update()
		{
		}

		void OnGUI()
		{
				GUIEx.BeginScaling ();
		
				GUI.skin = skin;

				GUI.DrawTexture (new Rect (0, 0, 1024, 768), backgroundTexture);

				scanlineRenderer.LabelShadow (new Vector2(70, 70), "DATA ARCHIVES");
				scanlineRenderer.LabelShadow (new Vector2(400, 580), "Please select a file to open");
				
				// After an archive choice _disableUI stays true, so every button stays greyed out
				// while the new level loads.
				GUI.enabled = !_disableUI;
				
				if (scanlineRenderer.Button (new Rect (20, 680, 80, 80), "Home")) {
						Manager<AudioManager>.Instance.Play (blipSound);
						Application.LoadLevel ("mainmenu");
				}

				for (int i = 0; i < buttonRect.Length; i++) {
						GUIContent content = new GUIContent (buttonText[i], buttonIconTextures[i]);
						if (scanlineRenderer.Button (buttonRect[i], content, skin.GetStyle ("Button"))) {
								Manager<AudioManager>.Instance.Play (blipSound);
								DoOption (i);
						}
				}

				GUIEx.EndScaling ();
		}
		
		private void DoOption(int optionId) {
			switch (optionId) {
				case 0:
					Application.LoadLevel("story");	
					break;
				case 1:
					Application.LoadLevel("timeline");	
					break;
				case 2:
					Application.LoadLevel("ships_info");	
					break;
				case 3:
					Application.LoadLevel("nautilid_intel");	
					break;
			}
			_disableUI = true;
		}

}
