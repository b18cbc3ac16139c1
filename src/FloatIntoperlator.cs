/*
 * Exposes a read-only float Value; StartIntoperlation takes a start value, an end value and a
 * time.
 */
using UnityEngine;

public class FloatIntoperlator : MonoBehaviour 
{
    private float _value;

    public float Value
    {
        get
        {
            return _value;
        }
    }

	void Update () 
    {

	}

    public void StartIntoperlation(float from, float to, float time)
    {
    }
}
