/*
 * Plays a ship's hit and death effects: a random hit explosion or the death explosion, the
 * matching sound, and a flare prefab spawned above the object. UseDeadMaterial separately swaps in
 * a wrecked look.
 */
using UnityEngine;

public class Explosions : MonoBehaviour
{
    public Detonator[] hitExplosions;
    public Detonator deathExplosion;
    public AudioClip smallExplosion;
    public AudioClip largeExplosion;
    public GameObject explosionFlare;
    public Material deadMaterial;

    /// <summary>
    /// -1 matches no index, so the first hit can use any explosion.
    /// </summary>
    private int lastExplosion = -1;
    public void HitExplosion()
    {
        int index = 0;
		// prevent explosion repeats
        if (hitExplosions.Length > 1)
        {
            // Rerolls until the index differs from the last one, so the same hit explosion never
            // plays twice in a row; with one entry the loop is skipped and index 0 is reused.
            do
            {
                index = Random.Range(0, hitExplosions.Length);
            } while (index == lastExplosion);
        }
        lastExplosion = index;
        if (hitExplosions[index] != null)
        {
            hitExplosions[index].Explode();
        }
        else
        {
            Debug.LogError(" - Invalid explosion at index " + index);
        }

        if (smallExplosion != null)
        {
            Manager<AudioManager>.Instance.Play(smallExplosion);
        }

        StartExplosionFlash();
    }

    public void DeathExplosion()
    {
        if (deathExplosion != null)
        {
            deathExplosion.Explode();
        }
        if (largeExplosion != null)
        {
            Manager<AudioManager>.Instance.Play(largeExplosion);
        }

        StartExplosionFlash();
    }

    public void UseDeadMaterial()
    {
        if (deadMaterial != null)
        {
            // Only the first MeshRenderer found in the hierarchy gets the dead material.
            MeshRenderer mesh = gameObject.GetComponentInChildren<MeshRenderer>();
            mesh.material = deadMaterial;
        }
    }

    private void StartExplosionFlash()
    {
        if (explosionFlare != null)
        {
            GameObject flare = (GameObject)Instantiate(explosionFlare);
            Vector3 position = gameObject.transform.position;
            // The flare spawns two units above the object's position.
            position.y += 2f;
            flare.transform.position = position;
        }
        else
            Debug.LogWarning("flare is null");
    }
}
