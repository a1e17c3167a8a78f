/*
 * Gives a spawned character a random body material, a one-in-three chance of a hat, a random speed
 * and a straight path from one HomeManager spawn point across the scene. Each frame it moves
 * toward that point until it has crossed, then destroys itself. Its first child turns to face
 * either its heading or the camera.
 */
using UnityEngine;

public class BouncingBB : MonoBehaviour {

    public bool moveForward;
    public GameObject BBbody;
    public GameObject hat;
    private float randomSpeed;
    private Vector3 targetPos;
    private bool lookCamera;
    public bool isFromLeft;
    private Transform from;
    private Transform target;

    // Use this for initialization
    void Start () {
        Material mat = HomeManager.Instance.BBMat[Random.Range(0,HomeManager.Instance.BBMat.Length)];
        BBbody.GetComponent<MeshRenderer>().material = mat;
        // The integer overload of Random.Range excludes its maximum, so this gives a one-in-three
        // chance, and the hat gets HatMat entry 0 or 1.
        if (Random.Range(0, 3) == 0)
        {
            hat.SetActive(true);
            hat.GetComponent<MeshRenderer>().material = HomeManager.Instance.HatMat[Random.Range(0, 2)];

        }

        // Sign of the travel direction along x: +1 heads right from LeftSpawn, -1 heads left from
        // RightSpawn.
        int negatifs = 1;
        if(isFromLeft)
        {
            from = HomeManager.Instance.LeftSpawn;
            target = HomeManager.Instance.RightSpawn;
        }
        else
        {
            target = HomeManager.Instance.LeftSpawn;
            from = HomeManager.Instance.RightSpawn;
            negatifs = -1;
        }
        // The integer overload gives whole speeds from 4 through 9 units per second.
        randomSpeed = Random.Range(4, 10);
        float randomz = Random.Range(-50f, 50f);
        // Example: leaving a spawn at x = -60 heads to x = 40. It keeps its own height and shifts
        // z by up to 50 either way from the spawn.
        targetPos = new Vector3(from.position.x + 100 * negatifs, transform.position.y, from.position.z + randomz);
        transform.GetChild(0).LookAt(targetPos);
        if (Random.Range(0,4) == 3)
        {
            lookCamera = true;
        }

    }
	
	// Update is called once per frame
	void Update () {
	if(moveForward)
        {
            transform.position = Vector3.MoveTowards(transform.position, targetPos, Time.deltaTime * randomSpeed);
            // && binds tighter than ||, so the object is removed once its body passes x = 50 going
            // right or x = -50 going left.
            if (isFromLeft && BBbody.transform.position.x > 50 || !isFromLeft && BBbody.transform.position.x < -50) 
            {
                Destroy(gameObject);
                
            }
            if(lookCamera)
            {
            transform.GetChild(0).LookAt(Camera.main.transform.position);

            }else
            {
                transform.GetChild(0).LookAt(targetPos);
            }
        }
	    else
        {
            // While not moving, the child always faces the camera.
            transform.GetChild(0).LookAt(Camera.main.transform.position);
        }
	}
}
