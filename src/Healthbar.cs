/*
 * Draws a small health bar in screen space over the target ship during GUI repaints, after
 * SetTarget has supplied the ship's renderer and ShipInfo.
 */
using UnityEngine;

public class Healthbar : MonoBehaviour {

	public Texture2D blackTexture;
	public Texture2D healthBarTexture;

	private MeshRenderer _meshRenderer;
	private ShipInfo _ship;

	public void SetTarget(GameObject go) {
	
		_meshRenderer = go.GetComponentInChildren<MeshRenderer>();
		_ship = go.GetComponentInChildren<ShipInfo>();
	}

	private void OnGUI()	{

		// Draws only on Repaint events and only while the ship has life left.
		if(Camera.main != null && _ship.LifePoints > 0 && Event.current.type.Equals(EventType.Repaint)) {
			GUI.depth = 20;

			Vector3 worldPos = _meshRenderer.bounds.center;
			worldPos.y = _meshRenderer.bounds.max.y;
			worldPos.z = _meshRenderer.bounds.max.z;

			Vector3 healthPosition = Camera.main.WorldToScreenPoint(worldPos);
			// Subtracting from Screen.height converts to GUI coordinates, whose origin is at the
			// top left; the 28×6 black backing sits above the mesh's top edge.
			Rect healthBar = new Rect(healthPosition.x - 20,  Screen.height - (healthPosition.y  + 10), 28, 6);
		
			GUI.DrawTexture(healthBar, blackTexture);
		
			float percentLife = (float)_ship.LifePoints / (float)_ship.MaxLifePoints;
		
			healthBar.x += 2;
			healthBar.y += 1;
			healthBar.height -= 2;
			// The fill is inset by 2 and 1 pixels to 24×4 and scaled by life, so 5 of 10 points
			// gives a 12-pixel fill; src crops the texture to the same fraction rather than
			// stretching it.
			healthBar.width =  Mathf.Round( 24.0f * percentLife);

			//only draw the foreground if there is any health left
			if(healthBar.width > 0.0f) {
				Rect src = new Rect(0.0f,0.0f,percentLife,1.0f);
				Graphics.DrawTexture(healthBar, healthBarTexture, src, 0,0,0,0);
			}
		}

	}

}
