using UnityEngine;
using UnityEngine.Events;

// A button component of the UI, with its click event.
public class AdvancedButton : MonoBehaviour
{
	public UnityEvent onClick = new UnityEvent();
}
