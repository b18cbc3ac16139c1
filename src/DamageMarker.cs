/*
 * Shows a damage number near a damaged object that drifts upward and removes itself after duration
 * seconds, or as soon as the object is destroyed. Init must run first to set the text and the
 * anchor point.
 */
using UnityEngine;

public class DamageMarker : MonoBehaviour
{
	public GUISkin skin;
	
    private string _damage;
    private Vector3 _offset;

    public float duration;

    private GameObject _damagedObject;
    private Vector3 _basePosition; 

    /// <summary>
    /// The anchor is captured once, at the mesh bounds centre if a child MeshRenderer exists and
    /// otherwise at the transform, so the marker does not follow the object afterward.
    /// </summary>
    public void Init(GameObject damagedObject, string damage)
    {
        _offset = Vector3.zero;
        _damagedObject = damagedObject;
        MeshRenderer mesh = _damagedObject.GetComponentInChildren<MeshRenderer>();
        if (mesh != null)
            _basePosition = mesh.bounds.center;
        else
            _basePosition = _damagedObject.transform.position;
            
        _damage = damage;
    }

    void Update()
    {
        // Once the damaged object is gone, its marker goes too.
        if (_damagedObject == null)
        {
            Destroy(this.gameObject);
            return;
        }

        // Negative y moves up in GUI coordinates, so the text rises 40 pixels per second.
        _offset.y -= Time.deltaTime*40;

        duration -= Time.deltaTime;
        if (duration < 0)
        {
            Destroy(this.gameObject);
        }
    }

    void OnGUI()
    {
		GUI.skin = skin;
		// Sets the GUI depth used for this marker's labels.
		GUI.depth = 21;
        Vector3 screenPos = Camera.main.WorldToScreenPoint(_basePosition);
        // WorldToScreenPoint has its origin at the bottom left; GUI rects start at the top left.
        screenPos.y = Screen.height - screenPos.y;

        screenPos += _offset;

        // shadow
        GUI.color = Color.black;
        GUI.Label(new Rect(screenPos.x, screenPos.y, 80, 50), _damage);
        GUI.color = Color.white;
        // The white copy is drawn one pixel up and left of the black one, which shows as a drop
        // shadow.
        GUI.Label(new Rect(screenPos.x - 1, screenPos.y - 1, 80, 50), _damage);
        

    }
}
