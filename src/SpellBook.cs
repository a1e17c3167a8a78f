using UnityEngine;

/// <summary>
/// In-game bonus bookkeeping: firing a Giga, Glass or Ice bubble uses one from the stock, and the
/// camera goes back to the normal bubble once that stock is empty.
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
		if (stock[bonus] > 0)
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
	}
}
