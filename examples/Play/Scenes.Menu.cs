// The home menu ("Menu" and "Main2"): HomeManager's pages and buttons, the bouncing characters' spawns.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	public static void Menu()
	{
		HomeManager h = Go("HomeManager").Add<HomeManager>();
		RectTransform c = Canvas("CanvasUI");
		UIServerNix ui = h.UIServ = Server(c, "Home", "Home", "Settings", "GameService", "Quit", "Alert");

		Transform home = Page(ui, "Home");
		Btn("Play", home, h.launchPlay);
		Btn("Settings", home, () => h.callAPage("Settings"));
		Button services = Btn("GameService", home, () => h.callAPage("GameService"));
		Btn("OtherGames", home, h.callOtherGames);
		Btn("MoreGames", home, h.callMoreGames);
		Btn("AppOfDay", home, h.callAppOfDay);
		// The app of the day's picture, beside the home button (inside it, its Start would add a second Clicked to
		// that button): its clicks, and the home button's, reach AppOfTheDayU5.Clicked.
		Go("AppTexture", home, true, typeof(AdvancedButton), typeof(AppOfTheDayTexture));
		// Developer buttons, removed by HomeManager.Awake.
		h.TestButtons = new[] {
			Btn("ResetTuto", home, h.ResetTuto).gameObject, Btn("FinishTutoBonus", home, h.FinishTutoBonus).gameObject,
			Btn("ResetUnlock", home, h.ResetUnlock).gameObject, Btn("ResetLevels", home, h.ResetLevels).gameObject,
			Btn("FinishLevels", home, h.FinishLevels).gameObject, Btn("InAppBuyed", home, h.InAppBuyed).gameObject };

		Transform list = Go("List", Page(ui, "Settings")).transform;
		h.verticalLayout = list.gameObject.Add<VerticalLayoutGroup>();
		h.SoundCrossImg = Img("SoundCross", Btn("Sound", list, h.SwitchSoundActiveValue).transform).gameObject;
		h.MusicCrossImg = Img("MusicCross", Btn("Music", list, h.SwitchMusicActiveValue).transform).gameObject;
		Btn("Newsletter", list, h.callNewsLetter);
		h.facebookBTN = Btn("Facebook", list, h.callFacebook).gameObject;
		Btn("Share", list, h.callShare);
		Btn("Privacy", list, h.callPrivacy);
		h.restoreBTN = Btn("Restore", list, h.callRestorePurchase).gameObject;
		Btn("ResetCloud", list, h.ResetCloud);
		Btn("SettingsBack", Page(ui, "Settings"), h.callReturn);
		h.versionNumber = Txt("Version", Page(ui, "Settings"));

		Transform gs = Page(ui, "GameService");
		h.GameServiceBtn = new[] { Btn("Achievements", gs, h.callAchievments), Btn("Leaderboards", gs, h.callLeadBoard) };
		Transform signIn = Btn("SignIn", gs, h.switchGameServiceState).transform;
		h.GameServiceIcon = Img("Icon", signIn);
		h.GameServicesConnect = Txt("Label", signIn);
		h.GameServicesImages = new[] { Spr("signout"), Spr("signin") };
		Btn("ServicesBack", gs, h.callReturn);

		Btn("QuitYes", Page(ui, "Quit"), h.QuitGame);
		Btn("QuitNo", Page(ui, "Quit"), h.callReturn);
		h.alertText = Txt("AlertText", Page(ui, "Alert"));
		Btn("AlertOk", Page(ui, "Alert"), h.callReturn);

		// An Amazon build has no game services nor purchases, and the settings list moves up.
		CheckAmazon amazon = Go("CheckAmazon").Add<CheckAmazon>();
		amazon.objectsNeedToDisable.Add(services.gameObject);
		amazon.objectsNeedToDisable.Add(h.restoreBTN);
		amazon.objectNeedToMove.Add(new UiElement { rectTransform = (RectTransform)list, affectPosition = true, newPosition = new Vector3(0, 40, 0) });

		h.clic = Snd("click");
		h.cutsound = Snd("cut");
		SoundClick();
		h.BBMat = Mats("BB", 3);
		h.HatMat = Mats("Hat", 2);
		// Just off screen, inside x = ±50, past which BouncingBB removes a walker (it aims 100 units on).
		h.LeftSpawn = Go("LeftSpawn", null, true).transform;
		h.LeftSpawn.position = new Vector3(-45, 0, 0);
		h.LeftSpawn.rotation = Quaternion.Euler(0, 90, 0);
		h.RightSpawn = Go("RightSpawn", null, true).transform;
		h.RightSpawn.position = new Vector3(45, 0, 0);
		h.RightSpawn.rotation = Quaternion.Euler(0, -90, 0);

		Transform prefabs = Go("Prefabs", null, false).transform;
		BouncingBB bb = Go("BouncingBB", prefabs).Add<BouncingBB>();
		Transform model = Go("Model", bb.transform).transform;
		bb.BBbody = Go("BBBody", model, true, typeof(MeshRenderer));
		bb.hat = Go("Hat", model, false, typeof(MeshRenderer));
		h.BouncingBB = bb.gameObject;

		Cam("Main Camera", new Vector3(0, 5, -40), Vector3.zero);
	}
}
