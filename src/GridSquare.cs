/*
 * Represents one floor tile that knows its grid X and Y, gets a flat box collider in Awake, and
 * shows the colour Grid pushes to it by swapping its material.
 */
using UnityEngine;

public class GridSquare : MonoBehaviour {

	public Material BlueMaterial;
	public Material GreenMaterial;
	public Material YellowMaterial;
	public Material RedMaterial;
	public Material BrightGreenMaterial;
	public Material OrangeMaterial;
	
	//square location
	public int X;
	public int Y;

	private GridSquareColor _color;

	// Use this for initialization
	public void Awake () {
		// None differs from every colour Grid sends, so the first SetColor call always assigns a
		// material.
		_color = GridSquareColor.None;

		BoxCollider b = gameObject.AddComponent<BoxCollider>();
		b.size = new Vector3(1.0f,0.01f,1.0f);
	}
	
	public void SetColor(GridSquareColor color)
	{
		// Values without a case, such as Teal, are stored but leave the current material in place.
		if(_color != color)
		{
			_color = color;

			switch(color) {
			case GridSquareColor.Blue:
				renderer.material = BlueMaterial;
				break;
			case GridSquareColor.Green:
				renderer.material = GreenMaterial;
				break;
			case GridSquareColor.Red:
				renderer.material = RedMaterial;
				break;
			case GridSquareColor.Yellow:
				renderer.material = YellowMaterial;
				break;
			case GridSquareColor.BrightGreen:
				renderer.material = BrightGreenMaterial;
				break;
			case GridSquareColor.Orange:
				renderer.material = OrangeMaterial;
				break;
			}
		}
	}

}
