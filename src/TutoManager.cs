using UnityEngine;

/// <summary>
/// The tutorial scene's settings: the bonus it teaches, granted on the first win.
/// </summary>
public class TutoManager : MonoBehaviour
{
	private static TutoManager instance;

	public static TutoManager Instance
	{
		get { return instance; }
	}

	public ShopManager.EBonusType BonusToTest;

	void Awake()
	{
		instance = this;
	}
}
