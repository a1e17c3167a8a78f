/*
 * Destroys the assigned object immediately when DestroyBB is called, if one is set.
 */
using UnityEngine;


public class DestroyBBAfterShock : MonoBehaviour {
    public GameObject BB;

    public void DestroyBB()
    {
        if (BB != null)
        {
            DestroyImmediate(BB);
        }
    }
}
