/*
 * Slides a UI panel between invisiblePosition and visiblePosition over changeStateTime seconds.
 * Appear and Disappear only set the Appearing or Disappearing state and play whooshAudio; Update
 * advances _changeStatePos between 0 and 1 and interpolates UIPosition, so reversing mid-slide
 * continues from the current point.
 */
using UnityEngine;
using System.Collections;

public class SlidingUIPanel : MonoBehaviour
{
		public string description;
		public Vector2 visiblePosition;
		public Vector2 invisiblePosition;
		public float changeStateTime;
		public AudioClip whooshAudio;

		private Vector2 _uiPosition;
		/// <summary>
		/// Slide progress, where 0 is fully hidden and 1 fully shown.
		/// </summary>
		private float _changeStatePos;
		private SlidingPanelUIState _visibility;
		
		private void Awake() {
			_changeStatePos = 0f;
			_visibility = SlidingPanelUIState.Invisible;	
			_uiPosition = invisiblePosition;
		}
		
		public Vector2 UIPosition {
			get { return _uiPosition; }
		}
	
		public SlidingPanelUIState Visibility {
			get { return _visibility; }
		}
		
		public void Appear() {
			_visibility = SlidingPanelUIState.Appearing;
			if (whooshAudio != null) {
				Manager<AudioManager>.Instance.Play (whooshAudio);
			}
		}
		
		public void Appear(float delay) {
			// The state and sound change only after delay seconds, and the coroutine stops if the
			// GameObject is deactivated or this component destroyed.
			StartCoroutine(_Appear(delay));
		}
		
	    private IEnumerator _Appear(float delay) {
	        yield return new WaitForSeconds(delay);
			_visibility = SlidingPanelUIState.Appearing;
			if (whooshAudio != null) {
				Manager<AudioManager>.Instance.Play (whooshAudio);
			}
	    }
		
		public void Disappear() {
			_visibility = SlidingPanelUIState.Disappearing;
			if (whooshAudio != null) {
				Manager<AudioManager>.Instance.Play (whooshAudio);
			}
		}
		
		private void Update()
		{
				if (_visibility == SlidingPanelUIState.Appearing) {
						// With changeStateTime 0.5 this adds 2 per second, so the slide takes half
						// a second; any overshoot is clamped before the state becomes Visible.
						_changeStatePos += 1f / changeStateTime * Time.deltaTime;
						if (_changeStatePos > 1.0f) {
								_changeStatePos = 1.0f;
								_visibility = SlidingPanelUIState.Visible;
						}
						
						_uiPosition = invisiblePosition + (visiblePosition - invisiblePosition) * _changeStatePos;
				} 
				else if (_visibility == SlidingPanelUIState.Disappearing) {
						_changeStatePos -= 1f / changeStateTime * Time.deltaTime;
						if (_changeStatePos < 0f) {
								_changeStatePos = 0f;
								_visibility = SlidingPanelUIState.Invisible;
						}
						
						_uiPosition = invisiblePosition + (visiblePosition - invisiblePosition) * _changeStatePos;
				}
		}
}
