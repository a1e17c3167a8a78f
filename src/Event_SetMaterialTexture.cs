/*
 * Cutscene event that assigns a texture to a named material property, by default _MainTex. The
 * material is the one at materialIndex on this object's Renderer. SetTexture calls SetupMaterial
 * to resolve the material first, and skips the write if the material lacks the property.
 */
using System;
using UnityEngine;

[AddComponentMenu("Cutscene/Events/Set Material Texture")]
[CutsceneEventOverrideName("Set Material Texture")]

[Serializable]
public class Event_SetMaterialTexture : CutsceneEvent
{
	public bool useMaterialOnObject;
	public int materialIndex;
	public Material material;
	public string propertyName;
	
	public Event_SetMaterialTexture ()
	{
		useMaterialOnObject = true;
		propertyName = "_MainTex";
	}

	public void SetTexture (Texture texture)
	{
		this.SetupMaterial();
		
		if (this.material)
        {
        if (this.material.HasProperty(this.propertyName))
        {
		this.material.SetTexture(this.propertyName, texture);
        }
        }
        
	}
	
	[CutsceneEventExclude]
	public void SetupMaterial ()
	{
		// Outside play mode sharedMaterials is read, so no material instance is created. In play
		// mode materials returns per-renderer copies, so only this object changes. An out-of-range
		// index leaves material unchanged.
		if (this.useMaterialOnObject)
		{
			
			// so that's it shows up in the editor
			if (!Application.isPlaying)
			{
				if (this.GetComponent<Renderer>() && this.GetComponent<Renderer>().sharedMaterials.Length > this.materialIndex)
					this.material = this.GetComponent<Renderer>().sharedMaterials[this.materialIndex];
			}
			else
			{
				if (this.GetComponent<Renderer>() && this.GetComponent<Renderer>().materials.Length > this.materialIndex)
					this.material = this.GetComponent<Renderer>().materials[this.materialIndex];
			}
		}
	}
}
