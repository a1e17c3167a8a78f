/*
 * Pushes this body toward negative Z whenever any collision begins.
 */
using UnityEngine;

public class BBAddForce : MonoBehaviour
{

    public void OnCollisionEnter()
    {
        Vector3 offforce = new Vector3(0, 0, -90f);
        GetComponent<Rigidbody>().AddForce(offforce);
    }
}
