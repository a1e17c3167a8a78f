/*
 * Bubble projectile fired in the level selector. Start may play one of five random shout sounds,
 * turns the bubble toward a fixed point, finds the "Content" object and destroys the parent after
 * four seconds. The first trigger contact that is not a locked LevelSelectorCube spawns an
 * explosion under Content and destroys this object shortly after.
 */
using System;
using UnityEngine;

public class LevelSelectorBubbleBlast : MonoBehaviour
{
	public GameObject explosion;
	public Transform content;
	public RefAudioClip[] bubbleshout;
	public int randsound = 0;
	public bool alreadyTouch = false;
	public RefAudioClip sfx_lock; 
	



	void OnTriggerEnter(Collider collision)
	{
        // && binds tighter than ||, so this returns when the bubble has already hit, or when the
        // collider is a locked cube. Setting alreadyTouch next limits each bubble to one
        // explosion.
        if (alreadyTouch || collision.name.Contains("LevelSelectorCube") && collision.GetComponent<LevelSelectorCube>() && collision.GetComponent<LevelSelectorCube>().isLock)
        {
            return;
        }
        alreadyTouch = true;

        GameObject explosion1 = (GameObject)Instantiate(explosion, transform.position, Quaternion.Euler(90, 0, 0));
		explosion1.transform.position = transform.position;
		explosion1.transform.SetParent(content);
		Destroy(gameObject, 0.1f);
	}

	// Use this for initialization
	void Start()
	{

        if (BBPlayerPref.Instance.Sound.val)
        {
            // The integer Range excludes its upper bound, giving 0 to 4, so bubbleshout needs at
            // least five clips.
            randsound = UnityEngine.Random.Range(0, 5);
            switch (randsound)
            {
                case 0:

                    SoundEventManager.I.PlayMulti(bubbleshout[0], 0f);

                    break;
                case 1:

                    SoundEventManager.I.PlayMulti(bubbleshout[1], 0f);

                    break;
                case 2:

                    SoundEventManager.I.PlayMulti(bubbleshout[2], 0f);

                    break;
                case 3:

                    SoundEventManager.I.PlayMulti(bubbleshout[3], 0f);

                    break;
                case 4:

                    SoundEventManager.I.PlayMulti(bubbleshout[4], 0f);
                    break;
            }
        }

        transform.LookAt(new Vector3(-7f, 113, -26));
		content = GameObject.Find("Content").transform; //Content = the world
		// The parent is removed after four seconds even if the bubble never hits anything.
		Destroy(transform.parent.gameObject, 4f);        
	}
}
