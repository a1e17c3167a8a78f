/*
 * Packs the player's coin totals, purchase count, bonus-use count and per-bonus counters into a
 * byte block for the cloud data system, and merges a received block back into BBPlayerPref. The
 * layout is four int32 values, then an int32 bonus count, then that many int32 counters. fill and
 * sync must keep this order. register_onchange ties the callback to every value written, so any
 * change can prompt a new upload.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CloudDatas : Cloud.DataBehaviour
{
	/// <summary>
	/// This is the number of bonus counters written, and the most that are read back. bonusCpt must
	/// hold at least this many entries.
	/// </summary>
	private int bonusSize = 8;

	/// <summary>
	/// Four 4-byte totals, plus 4 bytes per bonus, plus 4 for the count field: 16 + (4 * 8 + 4) =
	/// 52 bytes.
	/// </summary>
	public override int length()
	{
		return 16 + (4 * this.bonusSize + 4);
	}

	/// <summary>
	/// Writes sequentially from start, so data must have length() bytes free from that offset.
	/// BitConverter uses machine byte order, and sync reads it back the same way.
	/// </summary>
	public override void fill(byte[] data, int start)
	{
		byte[] bytes = BitConverter.GetBytes(BBPlayerPref.Instance.MaxCoins.val);
		byte[] array = bytes;
		for (int i = 0; i < array.Length; i++)
		{
			byte b = array[i];
			data[start++] = b;
		}
		byte[] bytes2 = BitConverter.GetBytes(BBPlayerPref.Instance.Coins.val);
		byte[] array2 = bytes2;
		for (int j = 0; j < array2.Length; j++)
		{
			byte b2 = array2[j];
			data[start++] = b2;
		}
		byte[] bytes3 = BitConverter.GetBytes(BBPlayerPref.Instance.Nb_Purchase.val);
		byte[] array3 = bytes3;
		for (int k = 0; k < array3.Length; k++)
		{
			byte b3 = array3[k];
			data[start++] = b3;
		}
		byte[] bytes4 = BitConverter.GetBytes(BBPlayerPref.Instance.Nb_useBonus.val);
		byte[] array4 = bytes4;
		for (int l = 0; l < array4.Length; l++)
		{
			byte b4 = array4[l];
			data[start++] = b4;
		}
		// The count goes before the counters so sync knows how many follow.
		byte[] bytes5 = BitConverter.GetBytes(this.bonusSize);
		byte[] array5 = bytes5;
		for (int m = 0; m < array5.Length; m++)
		{
			byte b5 = array5[m];
			data[start++] = b5;
		}
		for (int n = 0; n < this.bonusSize; n++)
		{
			byte[] bytes6 = BitConverter.GetBytes(BBPlayerPref.Instance.bonusCpt[n]);
			byte[] array6 = bytes6;
			for (int num = 0; num < array6.Length; num++)
			{
				byte b6 = array6[num];
				data[start++] = b6;
			}
		}
		Debug.Log(string.Concat(new object[]
		{
			"[CLOUD]-Send datas : maxCoins : ",
			BBPlayerPref.Instance.MaxCoins.val,
			" | Coins : ",
			BBPlayerPref.Instance.Coins.val,
			" | Nb_Purchase : ",
			BBPlayerPref.Instance.Nb_Purchase.val,
			" | Nb_useBonus : ",
			BBPlayerPref.Instance.Nb_useBonus.val,
			" | Bonus0 : ",
			BBPlayerPref.Instance.bonusCpt[0],
			" | Bonus1 : ",
			BBPlayerPref.Instance.bonusCpt[1],
			" | Bonus2 : ",
			BBPlayerPref.Instance.bonusCpt[2],
			" | Bonus3 : ",
			BBPlayerPref.Instance.bonusCpt[3],
			" | Bonus4 : ",
			BBPlayerPref.Instance.bonusCpt[4],
			" | Bonus5 : ",
			BBPlayerPref.Instance.bonusCpt[5],
			" | Bonus6 : ",
			BBPlayerPref.Instance.bonusCpt[6],
			" | Bonus7 : ",
			BBPlayerPref.Instance.bonusCpt[7]
		}));
	}

	/// <summary>
	/// Reads the block in the same order fill wrote it, then merges only values that are not behind
	/// the local ones.
	/// </summary>
	public override void sync(byte[] data, int start, int size, Cloud.DataVersion exVersion)
	{
		int num = BitConverter.ToInt32(data, start);
		start += 4;
		int num2 = BitConverter.ToInt32(data, start);
		start += 4;
		int num3 = BitConverter.ToInt32(data, start);
		start += 4;
		int num4 = BitConverter.ToInt32(data, start);
		start += 4;
		// A stored count above bonusSize is cut to 8, so extra counters are ignored and never
		// written past bonusCpt.
		int num5 = Mathf.Min(this.bonusSize, BitConverter.ToInt32(data, start));
		start += 4;
		List<int> list = new List<int>();
		for (int i = 0; i < num5; i++)
		{
			int item = BitConverter.ToInt32(data, start);
			start += 4;
			list.Add(item);
		}
		// Nothing is applied unless the incoming max coins is at least the local value. For
		// example, local 500 and incoming 400 leaves everything unchanged. Past that gate, coins
		// follow the purchase count and the counters follow the bonus-use count, each only if not
		// lower than the local value.
		if (num >= BBPlayerPref.Instance.MaxCoins.val)
		{
			BBPlayerPref.Instance.MaxCoins.val = num;
			if (num3 >= BBPlayerPref.Instance.Nb_Purchase.val)
			{
				BBPlayerPref.Instance.Nb_Purchase.val = num3;
				BBPlayerPref.Instance.Coins.val = num2;
			}
			if (num4 >= BBPlayerPref.Instance.Nb_useBonus.val)
			{
				BBPlayerPref.Instance.Nb_useBonus.val = num4;
				for (int j = 0; j < num5; j++)
				{
					BBPlayerPref.Instance.bonusCpt[j] = list[j];
				}
			}
		}
		Debug.Log(string.Concat(new object[]
		{
			"[CLOUD]-Receive datas : maxCoins : ",
			num,
			" | Coins : ",
			num2,
			" | Nb_Purchase : ",
			num3,
			" | Nb_useBonus : ",
			num4,
			" | Bonus0 : ",
			list[0],
			" | Bonus1 : ",
			list[1],
			" | Bonus2 : ",
			list[2],
			" | Bonus3 : ",
			list[3],
			" | Bonus4 : ",
			list[4],
			" | Bonus5 : ",
			list[5],
			" | Bonus6 : ",
			list[6],
			" | Bonus7 : ",
			list[7]
		}));
	}

	/// <summary>
	/// Registers the same callback on all five stored values, matching what fill serialises.
	/// </summary>
	public override void register_onchange(Action onchange)
	{
		BBPlayerPref.Instance.MaxCoins.addOnChange(onchange);
		BBPlayerPref.Instance.Coins.addOnChange(onchange);
		BBPlayerPref.Instance.Nb_Purchase.addOnChange(onchange);
		BBPlayerPref.Instance.Nb_useBonus.addOnChange(onchange);
		BBPlayerPref.Instance.bonusCpt.addOnChange(onchange);
	}
}
