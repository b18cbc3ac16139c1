/*
 * Builds a sprite object by cloning spriteMesh, giving it a new material with the
 * Unlit/TintedTexture shader, and scaling it to width on x and height on z.
 */
using UnityEngine;

public class SpriteFactory : MonoBehaviour
{
		public GameObject spriteMesh;
	
		public GameObject CreateSprite(Texture2D texture, float width, float height) {
				GameObject sprite = (GameObject)Instantiate(spriteMesh);
				sprite.name = "Sprite_" + texture.name;

				Shader shader = Shader.Find ("Unlit/TintedTexture");
				Material material = new Material (shader);
				material.mainTexture = texture;
		
				sprite.transform.localScale = new Vector3 (width, 1f, height);
				sprite.renderer.material = material;
				
				return sprite;
		}
}
