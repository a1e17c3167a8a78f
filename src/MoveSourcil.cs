/*
 * Forwards the call to SwitchSourcilFromRayCast on the assigned monster's BBMonster component.
 */
using UnityEngine;

public class MoveSourcil : MonoBehaviour
{
	public GameObject monster;

	public void SourcilMove()
	{
		this.monster.GetComponent<BBMonster>().SwitchSourcilFromRayCast();
	}
}
