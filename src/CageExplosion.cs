/*
 * Breaks a cage open once a trigger flag is set and releases a new copy of the object held inside.
 * On the next Update after ExploseMeNow or ExploseMeNowForCinematic, it spawns sparkles and the
 * released object, turns the bars and top into physics bodies thrown outward, launches the object
 * upward and hides the cage three seconds later. The explosed flag limits this to one run.
 */
using UnityEngine;
using System.Collections;

public class CageExplosion : MonoBehaviour
{
	public bool exploseNow = false;
	private bool  explosed = false;
    public GameObject BubbleBlast;
    public float radius = 100.0f;
    public float power = 1.0f;
    public PhysicMaterial BouncyEffect;
    public GameObject Sparkles;
    bool isCinematicExplosion = false;

	void Start ()
    {
    }

    public void ExploseMeNow()
    {
        exploseNow = true;
    }


    public void ExploseMeNowForCinematic()
    {
        isCinematicExplosion = true;
        exploseNow = true;
    }

    void Update ()
	{

	    if (exploseNow && !explosed)
	    {
            Instantiate(Sparkles, transform.position, transform.rotation);

            // Spawned unrotated; the position comes from the cage child.
            GameObject mgo = (GameObject)Instantiate(BubbleBlast, transform.FindChild("BubbleBlastInCage").position, Quaternion.identity);
            mgo.tag = "BubbleBlastInCage";

            // In cinematics the caged child is only deactivated, so it stays in the hierarchy;
            // otherwise it is destroyed.
            if (isCinematicExplosion)
                transform.FindChild("BubbleBlastInCage").gameObject.SetActive(false);
            else
                Destroy(transform.FindChild("BubbleBlastInCage").gameObject);
            // The released body can move only along Y and cannot rotate, so it bounces straight up
            // and down on the bouncy material.
            mgo.transform.FindChild("BBBody").gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
            mgo.transform.FindChild("BBBody").gameObject.GetComponent<Collider>().material = BouncyEffect;
            mgo.transform.FindChild("BBBody").gameObject.transform.FindChild("BBPoids").gameObject.GetComponent<Collider>().material = BouncyEffect;

            mgo.transform.FindChild("BBBody").gameObject.GetComponent<Rigidbody>().mass = 5;
            mgo.transform.FindChild("BBBody").gameObject.GetComponent<Rigidbody>().drag = 0.15f;

            mgo.transform.FindChild("BBBody").gameObject.transform.FindChild("BBPoids").gameObject.GetComponent<Rigidbody>().mass = 5;
            // This is set before the remaining steps so that later frames skip the block, even
            // though exploseNow stays true.
            explosed = true;

            // The spawned object's position is the centre the cage pieces are blown away from.
            Vector3 ly = mgo.transform.position;

            // Children tagged CageCollider are destroyed, but Destroy only takes effect at the end
            // of the frame.
            foreach (Transform child in transform)
            {
                if (child.tag == "CageCollider")
                {
                    Destroy(child.gameObject);
                }
            }

            // The bars and top each get a new Rigidbody of mass 3 that uses gravity, pushed by an
            // explosion force of 1000 from that centre within radius; the bottom is only hidden.
            foreach (Transform child in transform)
            {
                if (child.name == "CageBarreau" || child.name == "CageHaut")
                {
                    child.gameObject.AddComponent<Rigidbody>();
                    child.gameObject.GetComponent<Rigidbody>().useGravity = true;
                    child.gameObject.GetComponent<Rigidbody>().mass = 3;
                    child.GetComponent<Rigidbody>().AddExplosionForce(1000,ly,radius,1);
                }
                else if (child.name == "CageBas")
                {
                    child.gameObject.SetActive(false);
                }
                
                
            }
            mgo.transform.FindChild("BBBody").GetComponent<Rigidbody>().AddForce(Vector3.up * 6000);

            // After 3 seconds the cage is deactivated, along with the pieces still parented to it.
            StartCoroutine(delayedActiveFalse(gameObject));
        
        }
	}

    IEnumerator delayedActiveFalse(GameObject go)
    {
        yield return new WaitForSeconds(3);
        go.SetActive(false);
    }

   

    void OnCollisionEnter(Collision collision)
    {
        
    }
}
