using UnityEngine;

public class Novus : MonoBehaviour
{

  void Start()
  {

  }

  // Update is called once per frame
  void Update()
  {
    // Spins about the vertical axis at 0.5 degrees per second.
    transform.Rotate(Vector3.up, Time.deltaTime * 0.5f);
  }
}
