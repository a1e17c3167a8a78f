/*
 * Grows an ice layer from zero width to a target scale over several frames, then removes only this
 * component and leaves the grown object in place. Start picks the orientation from the parent's
 * name, and the object must have a parent. With specificSize left at zero, the layer grows by 0.01
 * twice per frame up to maxScale. Otherwise, x and z each grow by a hundredth of their target per
 * frame. The component removes itself only once both x and z exceed their targets.
 */
using System;
using UnityEngine;

public class BBIceLayer : MonoBehaviour
{
	public float maxScale = 1.04f;

	public Vector3 specificSize = Vector3.zero;

	private void Start()
	{
		if (base.gameObject.transform.parent.name == "Roof")
		{
			base.transform.localPosition = new Vector3(0f, 0f, 0.005f);
		}
		if (this.specificSize == Vector3.zero)
		{
			// The y axis starts at full size and only x and z grow. With the default maxScale of
			// 1.04, that takes about 104 steps, or roughly 52 frames.
			base.transform.localScale = new Vector3(0f, this.maxScale, 0f);
		}
		else
		{
			base.transform.localScale = new Vector3(0f, this.specificSize.y, 0f);
		}
		// This runs after the size choice above, so under a "Soltrou" parent it overrides it: the
		// layer starts full on z and grows along x and y instead.
		if (base.gameObject.transform.parent.name == "Soltrou")
		{
			base.transform.localScale = new Vector3(0f, 0f, this.maxScale);
		}
	}

	private void Update()
	{
		if (this.specificSize == Vector3.zero)
		{
			for (int i = 0; i < 2; i++)
			{
				Vector3 localScale = base.transform.localScale;
				if (localScale.x < this.maxScale)
				{
					if (base.gameObject.transform.parent.name != "Soltrou")
					{
						base.transform.localScale += new Vector3(0.01f, 0f, 0.01f);
					}
					else
					{
						base.transform.localScale += new Vector3(0.01f, 0.01f, 0f);
					}
				}
				else
				{
					UnityEngine.Object.Destroy(this);
					return;
				}
			}
		}
		else
		{
			Vector3 localScale2 = base.transform.localScale;
			if (localScale2.x < this.specificSize.x)
			{
				base.transform.localScale += new Vector3(this.specificSize.x / 100f, 0f, 0f);
			}
			Vector3 localScale3 = base.transform.localScale;
			if (localScale3.z < this.specificSize.z)
			{
				base.transform.localScale += new Vector3(0f, 0f, this.specificSize.z / 100f);
			}
			Vector3 localScale4 = base.transform.localScale;
			if (localScale4.x > this.specificSize.x)
			{
				if (base.transform.localScale.z > this.specificSize.z)
				{
					UnityEngine.Object.Destroy(this);
				}
			}
		}
	}
}
