/*
 * Lazily created singleton that holds game-wide state and fixed tuning values: the current level,
 * the stars from the last win, popup text and the scene to load, plus getters for coin prices, ad
 * reward amounts and daily limits. SetPause forwards a pause request to GameManager. The end-game
 * continue counter is raised by watchVideoToContinueGame and checked by
 * canWatchVideoToContinueGame, so each granted continue must be recorded for the limit to apply.
 */
using UnityEngine;
using UnityEngine.Advertisements;

[ExecuteInEditMode]
public class GlobalManager
{
	static GlobalManager instance;

	public int currentLevelIdx = -1;

	public int tmpLastYouWinStars = 3;

	public string DialogMessagePopupText = string.Empty;

	bool _RemoveAds = false;

	public LoadingManager.enumSceneToLoad sceneToLoad;

	int currentEndGameContinueVideoAdsBySession = 0; 
	public int maxEndGameContinueVideoAdsByGame = 1; // on affiche jusqu'a 1 video max par game dans l'écran game over. 
	
	int currentBuyCoinVideoAdsByDay = 0; 
	public int maxBuyCoinVideoAdsByDay = 10;

	int currentBuyLifeVideoAdsByDay = 0; 
	public int maxBuyLifeVideoAdsByDay = 3;

	public int coinByStarByWinLevel = 1;


	public GlobalManager(){}

	[ExecuteInEditMode]
	public static GlobalManager Instance
	{
		get{
			// Built on the first access; every later access returns that same object.
			if(instance == null){
				instance = new GlobalManager();
			}

			return instance;
		}
	}

	public bool RemoveAds
	{
		get{
			return true;
		}
	}

	public void SetPause(bool p){
		// When no GameManager exists, for example outside gameplay, the call does nothing.
		if(GameManager.Instance != null){
			GameManager.Instance.canPlay = !p;
		}
	}



	public int extraMoveCoins{
		get{return 3;}
	}
	public int extraMoveUnityAds{
		get{return 3;}
	}
	public int coinsPriceExtraMove
	{
		get{return 5;}
	}

	public int extraTimeUnityAds
	{
		get{return 15;}
	}
	public int extraTimeCoins
	{
		get{return 15;}
	}
	public int priceExtraTimeCoins
	{
		get{return 5;}
	}
	public int freeCoinsPerDayUnityAds
	{
		get{return 5;}
	}
	public int numFreeCoinsPerDayUnityAds
	{
		get{
			return 5;
		}
	}
	public int freeCoinsPerDayFacebook
	{
		get{return 3;}
	}
	public int numFreeCoinsPerDayFacebook
	{
		get{
			return 5;
		}
	}


	public int coinsPriceExtraLife
	{
		get{return 10;}
	}

	public int numExtraLivesCoins
	{
		get{return 1;}
	}

	public int extraLivesPerDayUnityAds
	{
		get{return 5;}
	}
	public int numExtraLivesPerDayUnityAds
	{
		get{return 1;}
	}
	public int extraLivesPerDayFacebook
	{
		get{return 3;}
	}
	public int numExtraLivesPerDayFacebook
	{
		get{return 1;}
	}

	public int extraContinuesPerDayUnityAds
	{
		get{return 10;}
	}



	public int chanceToHaveExtraContinue
	{
		get{
			return 20;
		}
	}

	public int maxEndGameContinueVideoAdsBySession
	{
		get{
			return 5;
		}
	}

	public void watchVideoToContinueGame(){
		currentEndGameContinueVideoAdsBySession++;
	}
	
	public bool canWatchVideoToContinueGame(){
		// With a limit of 5, this is true for counts 0 to 4 and false after the fifth recorded
		// watch. Nothing in this class lowers the counter.
		if(currentEndGameContinueVideoAdsBySession < maxEndGameContinueVideoAdsBySession){
			return true;
		}
		return false;
	}
}
