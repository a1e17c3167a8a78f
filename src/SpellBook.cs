using UnityEngine;

/// <summary>
/// In-game bonus bookkeeping: firing a Giga, Glass or Ice bubble uses one from the stock, and the
/// camera goes back to the normal bubble once that stock is empty; one fired with none left opens the shop.
/// </summary>
public class SpellBook : MonoBehaviour
{
	private static SpellBook instance;

	public static SpellBook Instance
	{
		get { return instance; }
	}

	// Name of the last bonus that ran out (used in the shop's tracking path).
	public string missedSpell = string.Empty;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// type is a MainGameCamera.TypeOfBBFire; its bonus is ShopManager.EBonusType (type - 1).
	/// </summary>
	public void LaunchBB(int type)
	{
		if (type <= (int)MainGameCamera.TypeOfBBFire.BBFire)
			return;
		int bonus = type - 1;
		PlayerPreferenceArrayInt stock = BBPlayerPref.Instance.bonusCpt;
		bool none = stock[bonus] <= 0;
		if (!none)
		{
			stock[bonus] -= 1;
			BBPlayerPref.Instance.Nb_useBonus.val += 1;
			if (GameManager.Instance != null)
				GameManager.Instance.NbBonusUsed += 1;
		}
		if (stock[bonus] <= 0)
		{
			missedSpell = ((ShopManager.EBonusType)bonus).ToString();
			Camera.main.GetComponent<MainGameCamera>().setTypeOfBB(MainGameCamera.TypeOfBBFire.BBFire);
		}
		// Fired with none left: the shop opens over the paused game, and the back returns to it.
		if (none && GameManager.Instance != null)
		{
			GameManager.Instance.shopFromIG = true;
			GameManager.Instance.showShop();
		}
	}
}
