using System.Collections;
using UnityEngine;

/// <summary>
/// Shakes the main camera briefly. Each shake adds a fading random offset to the camera's local
/// position and takes it off again, so moves made meanwhile are kept.
/// </summary>
public class BBCameraShaker : MonoBehaviour
{
	public enum ShakeType
	{
		Meteor
	}

	private static BBCameraShaker instance;

	public static BBCameraShaker Instance
	{
		get { return instance; }
	}

	public float meteorDuration = 0.5f;
	public float meteorAmplitude = 0.5f;

	void Awake()
	{
		instance = this;
	}

	public void Shake(ShakeType type)
	{
		switch (type)
		{
			case ShakeType.Meteor:
				StartCoroutine(ShakeCamera(meteorDuration, meteorAmplitude));
				break;
		}
	}

	IEnumerator ShakeCamera(float duration, float amplitude)
	{
		Transform cam = Camera.main.transform;
		Vector3 offset = Vector3.zero;
		for (float t = 0f; t < duration; t += Time.deltaTime)
		{
			cam.localPosition -= offset;
			offset = Random.insideUnitSphere * amplitude * (1f - t / duration);
			cam.localPosition += offset;
			yield return null;
		}
		cam.localPosition -= offset;
	}
}
