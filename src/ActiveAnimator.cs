/*
 * Turns the Animator on the assigned object off or on and caches it in anim; called with no
 * argument, it turns it off.
 */
using UnityEngine;

public class ActiveAnimator : MonoBehaviour
{
    public Animator anim;
    public GameObject go;

    public void DisableAnimation(bool animActive = false)
    {
        anim = go.GetComponent<Animator>();
        
        if (!animActive)
        {
            anim.enabled = false;
        }
        else
        {
            anim.enabled = true;
        }

        go.GetComponent<Animator>().enabled = anim.enabled;
    }
}
