/*
 * Flies a laser sprite in a straight line from a launcher toward a target at 20 units per second
 * and destroys itself when its lifetime runs out. Fire sets the start point, facing and lifetime,
 * and Update moves the bolt forward along its own z axis.
 */
using UnityEngine;

public class LaserBolt : MonoBehaviour
{

  public Texture2D laserSpriteTexture;

  private GameObject _laserSprite;
  private Vector3 _position;
  private SpriteFactory _spriteFactory;
  private float _remainingLife;

  private void Awake()
  {
    _spriteFactory = GameObject.Find("SpriteFactory").GetComponent<SpriteFactory>();
    if (_spriteFactory == null)
    {
      Debug.LogError("Unable to get the sprite factory");
    }
  }

  private void Update()
  {
    transform.Translate(new Vector3(0, 0, 20.0f * Time.deltaTime), Space.Self);

    _remainingLife -= Time.deltaTime;

    if (_remainingLife < 0)
    {
      Destroy(gameObject);
    }
  }

  public void Fire(GameObject launcher, Vector3 target, bool hit)
  {
    Vector3 startPos = launcher.transform.position;
    MeshRenderer renderer = launcher.GetComponentInChildren<MeshRenderer>();
    if (renderer != null)
    {
      // Starts from the centre of the launcher's first child mesh when there is one, not from its
      // pivot.
      startPos = renderer.bounds.center;
    }

    _laserSprite = _spriteFactory.CreateSprite(laserSpriteTexture, 0.2f, 0.4f);
    _laserSprite.transform.parent = gameObject.transform;
    _laserSprite.transform.localPosition = Vector3.zero;
    _laserSprite.transform.localRotation = Quaternion.identity;

    gameObject.transform.position = startPos;
    gameObject.transform.LookAt(target);

    if (hit)
    {
      // A hit lives just long enough to reach the target at 20 units per second, so a target 10
      // units away gives 0.5 s; a miss flies on for 2 s.
      _remainingLife = (target - startPos).magnitude / 20.0f;
    }
    else
    {
      _remainingLife = 2.0f;
    }
  }

}
