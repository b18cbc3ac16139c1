/*
 * Stops every listed particle emitter from emitting when TurnOff is called.
 */
using UnityEngine;

public class Engines : MonoBehaviour 
{
    public ParticleEmitter[] engines;

    public void TurnOff()
    {
        foreach (ParticleEmitter emitter in engines)
            emitter.emit = false;

    }
}
