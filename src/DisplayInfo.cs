/*
 * Button handlers that fill one Text with the translated description of a bonus effect, or with
 * the buy prompt. Each reads a fixed key from TextManager.translate.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayInfo : MonoBehaviour
{
	/// <summary>
	/// Shared label that every handler overwrites, so the last handler called decides the text.
	/// </summary>
	public Text info;

	public void InfoBBGiga()
	{
		info.text = TextManager.translate["res_BBR2_bbgigaeffect"];
	}
	
	public void InfoBBGlass()
	{
		info.text = TextManager.translate["res_BBR2_bbglasseffect"];
	}

	
	public void InfoBBIce()
	{
		info.text = TextManager.translate["res_BBR2_bbiceeffect"];
	}
	
	public void InfoMeteor()
	{
		info.text = TextManager.translate["res_BBR2_meteoreffect"];
	}
	
	public void InfoIceMeteor()
	{
		info.text = TextManager.translate["res_BBR2_icemeteoreffect"];
	}
	
	public void InfoGeyser()
	{
		info.text = TextManager.translate["res_BBR2_geysereffect"];
	}
	
	public void InfoTornado()
	{
		info.text = TextManager.translate["res_BBR2_tornadoeffect"];
	}
	
	public void InfoThunder()
	{
		info.text = TextManager.translate["res_BBR2_thundereffect"];
	}
	
	public void InfoBuy()
	{
		info.text = TextManager.translate["res_BBR2_buy"];
	}
}
