/*
 * Shows one of two full-screen help pages, with a Home button back to the main menu and a button
 * that flips _pageNo between 0 and 1, so helpPageTexturePC needs at least two textures.
 */
using UnityEngine;

public class HelpUI : MonoBehaviour
{
		public Texture2D[] helpPageTexturePC;
		public AudioClip selectedSound;
		public GUISkin skin;
		public ScanlineEffect scanlineEffect;
		
		private int _pageNo;
		private bool _showing;

		private void Start ()
		{
				_pageNo = 0;
		}

		void Update ()
		{
		}

		void OnGUI ()
		{
				GUI.skin = skin;
				GUIEx.BeginScaling ();
		
				GUI.DrawTexture (new Rect(0, 0, 1024, 768), helpPageTexturePC [_pageNo]);
				
				// Set once Home is pressed, so no button reacts again before the main menu loads.
				GUI.enabled = !_showing;
				
				if (scanlineEffect.Button (new Rect (20, 680, 80, 80), "Home")) {
						Manager<AudioManager>.Instance.Play (selectedSound);
						Application.LoadLevel ("mainmenu");
						_showing = true;
				}
			
				string helpButtonTitle = _pageNo == 0 ? "Combat" : "How to Play";
				if (scanlineEffect.Button (new Rect (850, 680, 150, 80), helpButtonTitle)) {
						Manager<AudioManager>.Instance.Play (selectedSound);
						if (_pageNo == 0) {
								_pageNo = 1;
						} else {
								_pageNo = 0;
						}
				}

				GUIEx.EndScaling ();
		}
}
