/*
 * Shrinks the object by 0.01 on each axis every frame and destroys it once its x scale is no
 * longer positive.
 */
using System;
using UnityEngine;

public class BBGlassLayer : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
		if (base.transform.localScale.x > 0f)
		{
			base.transform.localScale -= new Vector3(0.01f, 0.01f, 0.01f);
		}
		else
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
