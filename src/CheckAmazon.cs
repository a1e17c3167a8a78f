/*
 * On Amazon devices, reconfigures the scene during Awake. It turns off game center and Android
 * in-app purchases in PluginScript, destroys the listed objects and rewrites chosen RectTransform
 * properties of the listed UI elements. Each UiElement's flags choose which stored values replace
 * the current ones. On other devices nothing changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class CheckAmazon : MonoBehaviour {
    public List<GameObject> objectsNeedToDisable = new List<GameObject>();
    public List<UiElement> objectNeedToMove = new List<UiElement>();
	// Use this for initialization

    void Awake()
    {
        if (isAmazon())
        {
            // When no PluginScript instance is found, only the plugin flags are skipped; the
            // object and UI changes still apply.
            if (PluginScript.Instance != null)
            {
                PluginScript.Instance.gameCenter = false;
                PluginScript.Instance.inAppAndroid = false;
            }
            foreach (GameObject go in objectsNeedToDisable)
            {
                // DestroyImmediate removes the objects at once instead of at the end of the frame.
                DestroyImmediate(go);
            }
            foreach (UiElement ui in objectNeedToMove)
            {
                if (ui.affectPosition)
                    ui.rectTransform.localPosition = ui.newPosition;
                if (ui.affectSize)
                    ui.rectTransform.sizeDelta = ui.newSize;
                // Order matters: setting offsets rewrites the position and size applied above, so
                // with affectOffset the offsets decide the final rectangle.
                if (ui.affectOffset)
                {
                    ui.rectTransform.offsetMin = ui.newOffsetMin;
                    ui.rectTransform.offsetMax = ui.newOffsetMax;
                }
                if (ui.affectAnchor)
                {
                    ui.rectTransform.anchorMin = ui.newAnchorMin;
                    ui.rectTransform.anchorMax = ui.newAnchorMax;
                }
                if (ui.affectPivot)
                    ui.rectTransform.pivot = ui.newPivot;
                if (ui.affectRotation)
                    ui.rectTransform.localRotation = ui.newRotation;
                if (ui.affectScale)
                    ui.rectTransform.localScale = ui.newScale;

            }
        }
	}
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public static bool isAmazon()
	{
		return AndroidPlugin.Core.IsAmazon();
	}
}
