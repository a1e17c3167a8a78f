/*
 * Sets useGravity on each object listed in BB to match the active flag, skipping empty slots.
 */
using UnityEngine;

public class ActiveGravity : MonoBehaviour {
    public GameObject[] BB;
    public bool active;

    public void GravityOrNot()
    {
        for (int i = 0; i < BB.Length; i++)
        {
            if (BB[i] == null)
                continue;
            if (!active)
            {
                // GetComponentInChildren checks the object itself first, then its children.
                BB[i].GetComponentInChildren<Rigidbody>().useGravity = false;
            }
            else
            {
                BB[i].GetComponentInChildren<Rigidbody>().useGravity = true;
            }
        }
    }
}
