/*
 * Shakes an object back and forth along world X for a set time, using a coroutine that eases
 * toward a target which changes sides each period.
 */
using UnityEngine;
using System.Collections;

public class AnimBBShake : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
	
	}

    public void Shake(GameObject BB, float frequency, float minForce, float maxForce, float time)
    {
        StartCoroutine(shakeAnim(BB, frequency, minForce, maxForce, time));
    }

    IEnumerator shakeAnim(GameObject BB, float frequency, float minForce, float maxForce, float time)
    {
        float startTime = Time.time;
        float currentTime = 0;

        float coef = -1;

        // The first target lies on the negative X side of the start position, at a random distance
        // between minForce and maxForce.
        Vector3 target = BB.transform.position + new Vector3(Random.Range(minForce, maxForce) * coef, 0, 0);

        while (Time.time - startTime < time)
        {
            currentTime += Time.deltaTime;
            // After frequency seconds the side flips and a new target is measured from the current
            // position, e.g. frequency 0.2 gives about five new targets a second.
            if (currentTime > frequency)
            {
                coef = -coef;
                target = BB.transform.position + new Vector3(Random.Range(minForce, maxForce) * coef, 0, 0);
                currentTime = 0;
            }
            // The Lerp factor is deltaTime divided by frequency, so a smaller frequency closes the
            // gap faster.
            BB.transform.position = Vector3.Lerp(BB.transform.position, target, Time.deltaTime*(1f/frequency));
            yield return 0;
        }
    }

}
