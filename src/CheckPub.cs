/*
 * Keeps an ad banner in step with its panel's animation for players without the in-app purchase.
 * An exit animation hides a shown ad, and an entry animation shows a hidden one.
 */
using UnityEngine;

public class CheckPub : MonoBehaviour 
{
	AdsSprite adsSprite;
	GEAnim anim;

	void OnEnable()
	{
		if(adsSprite==null)
		{
			adsSprite = GetComponent<AdsSprite>();
		}
		if(anim==null)
		{
			if (GetComponent<GEAnim>())
			{
				anim = GetComponent<GEAnim>();
			}
			// A GEAnim on the parent replaces one found on this object.
			if (transform.parent.GetComponent<GEAnim>())
			{
				anim = transform.parent.GetComponent<GEAnim>();
			}
		}
		BBPlayerPref.Instance.check_RemovePub(BBPlayerPref.Instance.pref_buyInApp.val, adsSprite);
	}

	void Update()
	{
		if(BBPlayerPref.Instance.pref_buyInApp.val)
		{
			return;
		}
		if(PluginScript.Instance.listAds[adsSprite.indexPubPluginScript].shown && anim.IsAnimating())
		{
			if(anim.m_ScaleOut.Animating || anim.m_RotationOut.Animating || anim.m_MoveOut.Animating || anim.m_FadeOut.Animating)
			{
				adsSprite.OnDisable();
			}
		}
		
		if(!PluginScript.Instance.listAds[adsSprite.indexPubPluginScript].shown && anim.IsAnimating())
		{
			if(anim.m_ScaleIn.Animating || anim.m_RotationIn.Animating || anim.m_MoveIn.Animating || anim.m_FadeIn.Animating)
			{
				adsSprite.OnEnable();
			}
		}
	}
}
