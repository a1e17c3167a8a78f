/*
 * Holds explosion settings and trigger flags; each method sets exploseNow, and the cinematic one
 * also sets cinematic mode.
 */
using UnityEngine;

public class CageExplosionForCinematic : MonoBehaviour {

    public GameObject BB;
    public GameObject sparkles;
    public PhysicMaterial bounce;
    public bool exploseNow;
    bool isCinematicExplosion = false;

    public void ExploseMeNow()
    {
        exploseNow = true;
    }

    public void ExploseMeNowForCinematic()
    {
        isCinematicExplosion = true;
        exploseNow = true;
    }
}
