using UnityEngine;

public class Floater : MonoBehaviour
{

    public float waterLevel = 0;
    public float floatHeight = 0;
    public Vector3 buoyancyCentreOffset;
    public float bounceDamp;

    /// <summary>
    /// Runs in the physics step so the force is applied once per simulation tick.
    /// </summary>
    private void FixedUpdate()
    {
        Vector3 actionPoint = transform.position + transform.TransformDirection(buoyancyCentreOffset);
        // Equals 1 at the water level and 0 at floatHeight above it, e.g. 0.5 at half that height;
        // a floatHeight of zero gives no lift.
        float forceFactor = floatHeight != 0f ? 1.0f - ((actionPoint.y - waterLevel) / floatHeight) : 0f;
        {
            if (forceFactor > 0.0f)
            {
                // Lift scales against gravity and is reduced by upward velocity times bounceDamp,
                // which damps bobbing.
                Vector3 uplift = -Physics.gravity * (forceFactor - GetComponent<Rigidbody>().velocity.y * bounceDamp);
                GetComponent<Rigidbody>().AddForceAtPosition(uplift, actionPoint);
            }

        }
    }

}
