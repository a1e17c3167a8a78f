/*
 * Casts the integer to MainGameCamera.TypeOfBBFire and passes it to the main camera's
 * MainGameCamera.
 */
using UnityEngine;

public class SceneBBChanger : MonoBehaviour
{
	public void BBFireChange(int type)
	{
		Camera.main.GetComponent<MainGameCamera>().setTypeOfBB((MainGameCamera.TypeOfBBFire)type);
	}
}
