/*
 * Makes a meteor explode on its first trigger contact. It spawns the explosion prefab one unit
 * above, freezes its own rigidbody, shakes the camera and pushes nearby bodies. It then destroys
 * itself half a second later.
 */
using System;
using UnityEngine;

public class MeteorExplosion : MonoBehaviour
{
	public GameObject explosion;

	public float radius;

	public float power;

	public RefAudioClip meteor;

	private bool exploded;

	/// <summary>
	/// The exploded flag makes later trigger contacts during the 0.5 s delay do nothing.
	/// </summary>
	private void OnTriggerEnter()
	{
		if (!this.exploded)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(this.explosion) as GameObject;
			gameObject.transform.position = base.transform.position + new Vector3(0f, 1f, 0f);
			base.GetComponent<Rigidbody>().isKinematic = true;
			BBCameraShaker.Instance.Shake(BBCameraShaker.ShakeType.Meteor);
			Vector3 position = base.transform.position;
			Collider[] array = Physics.OverlapSphere(position, this.radius);
			foreach (Collider collider in array)
			{
				// Only colliders with a rigidbody whose name or tag appears in
				// BBBombExplosionItemList are pushed. The upward modifier of 3 lifts them as well.
				if (collider && collider.GetComponent<Rigidbody>() != null && (GlobalVariable.Instance.BBBombExplosionItemList.Contains(collider.name) || GlobalVariable.Instance.BBBombExplosionItemList.Contains(collider.tag)))
				{
					collider.GetComponent<Rigidbody>().AddExplosionForce(this.power, position, this.radius, 3f);
				}
			}
			this.exploded = true;
			UnityEngine.Object.Destroy(base.gameObject, 0.5f);
		}
	}

	private void Start()
	{
		// The meteor sound plays on spawn only when the sound setting is on.
		if (BBPlayerPref.Instance.Sound.val)
		{
			SoundEventManager.I.PlayMulti(this.meteor, 1f);
		}
	}
}
