/*
 * Activates the cannon and up to six companion objects in one call, skipping any empty companion
 * slot.
 */
using UnityEngine;

public class AppearCannon : MonoBehaviour {

    public GameObject cannon;
    public GameObject BB1;
    public GameObject BB2;
    public GameObject BB3;
    public GameObject BB4;
    public GameObject BB5;
    public GameObject BB6;

    public void PopCannonAndBB()
    {
        // The cannon has no null check, so it must be assigned before PopCannonAndBB runs.
        cannon.SetActive(true);
        if (BB1!=null)
        {
            BB1.SetActive(true);
        }
        if (BB2 != null)
        {
            BB2.SetActive(true);
        }
        if (BB3 != null)
        {
            BB3.SetActive(true);
        }
        if (BB4 != null)
        {
            BB4.SetActive(true);
        }
        if (BB5 != null)
        {
            BB5.SetActive(true);
        }
        if (BB6 != null)
        {
            BB6.SetActive(true);
        }
    }
}
