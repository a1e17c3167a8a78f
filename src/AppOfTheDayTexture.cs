/*
 * Shows the app-of-the-day texture in a RawImage. When AutoCallback is set, clicks on a Button or
 * AdvancedButton found on this object or its parent are forwarded to
 * AppOfTheDayU5.Instance.Clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[RequireComponent(typeof(RawImage))]
public class AppOfTheDayTexture : MonoBehaviour
{
	public bool AutoCallback = true;

	private void Start()
	{
		if (!AutoCallback)
		{
			return;
		}

		Button instance = GetComponent<Button>();
		if (instance == null)
			instance = transform.parent.GetComponent<Button>();

		if (instance != null)
			instance.onClick.AddListener(AppOfTheDayU5.Instance.Clicked);

		AdvancedButton instance2 = GetComponent<AdvancedButton>();
		if (instance2 == null)
			instance2 = transform.parent.GetComponent<AdvancedButton>();

		if (instance2 != null)
			instance2.onClick.AddListener(AppOfTheDayU5.Instance.Clicked);
	}
	
	/// <summary>
	/// The texture handler stays registered only while this component is enabled.
	/// </summary>
	void OnEnable()
	{
        AppOfTheDayU5.Instance.addOnLoaded(SetTexture);  
    }

    void OnDisable()
	{
        AppOfTheDayU5.Instance.onloaded -= SetTexture;
	}
	
	public void SetTexture(Texture t)
    {
        GetComponent<RawImage>().enabled = true;
        GetComponent<RawImage>().texture = t;
    }
}
