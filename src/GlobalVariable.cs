/*
 * Holds game-wide settings and shared lookup data in one lazily created instance, and turns sound
 * requests into Unity messages. Instance builds the object on first use and fills WorldList from
 * GlobalSceneBuilder at that moment, so that builder must be usable before anything first reads
 * Instance. The constructor fills two name lists that are shared by everything holding the
 * instance. playSound is static and needs no instance: it maps each enumSounds value to a message
 * name and sends it to the main camera.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GlobalVariable
{
    #region Enumerations
    // list of sounds which can be played
    public enum enumSounds
    {
        /// <summary>
        /// Each member is sent by playSound as the message "Play" followed by its exact name, so
        /// adding or renaming a member needs a matching case there and a receiver method on the
        /// main camera.
        /// </summary>
        beastSound,
        boingSound,
        bottlebreakSound,
        cannonSound,
        crateSound,
        cryingSound,
        fallingSound,
        giftboxSound,
        metalbongSound,
        ouchSound,
        seaSound,
        slapSound,
        splashSound,
        splashminiSound,
        stoneSound,
        surpriseSound,
        swingSound,
        woodblonkSound,
        woohooSound,
        woohoo2Sound,
        youpiSound,
        star1Sound,
        star2Sound,
        star3Sound,
        ambiance,
        goodjob,
        gameover,
        levelIntro
    }
    #endregion

    #region Constants
    /// <summary>
    /// Six worlds of 50 levels each give 300 levels in all.
    /// </summary>
    private const int FullWorldCountMax = 6;
    private const int FullLevelPerWorld = 50;
    /// <summary>
    /// 150 stars per world is 50 levels times 3 stars each.
    /// </summary>
    private const int FullStarsCountMaxPerWorld = 150;
    /// <summary>
    /// Unlocking the next world needs 140 of the 150 stars, so at most 10 stars of a world can be
    /// missed.
    /// </summary>
    private const int FullStarsToUnlockNextWorld = 140;
    #endregion
    // save on phone or only on desktop
    public bool SaveLevelsInRessources = false;

    // internal variable: define if the screenshot are saved automaticaly or not
    public bool AutoScreenShot = false;

    public int InternCurrentLevelSceneIndex = 5;

    // test level to force to load
    public int LevelToLoad = -1;

    // enumeration of the scene to load
    public enum enumSceneToLoad
    {
        Home,
        LevelSelector,
        Game,
        Cinematic001
    };
    public enumSceneToLoad SceneToLoad;

    // this boolean protects in reading using at the same time
    public bool AnimationIsRunning;

    /// <summary>
    /// Filled once in the constructor with name strings; BBEnemyBody, BBEnemyHat, BBObj and
    /// BubbleBlastInCage appear in both this list and SplashItemList.
    /// </summary>
    public ArrayList BBBombExplosionItemList;

    public ArrayList SplashItemList;

    #region Getter Methods
    /// <summary>
    /// The limits are private constants exposed through methods, so callers can read them but
    /// cannot change them.
    /// </summary>
    public int WorldCountMax() { return FullWorldCountMax; }
    public int LevelPerWorld() { return FullLevelPerWorld; }
    public int StarsCountMaxPerWorld() { return FullStarsCountMaxPerWorld; }
    public int StarsToUnlockNextWorld() { return FullStarsToUnlockNextWorld; }
    #endregion

    // set this variable in order to know if player if doing the tutorial
    public bool tutoIsRunning = false;
    //set by tutucaller by can only be set in game with sound manager
    public bool SoundIsOn = true;

    // last delta time
    public float LastDeltaTime = 0.02f;

    #region Singleton
    private static GlobalVariable instance = null;
	public List<SceneStructure.SceneItems> WorldList;

	/// <summary>
	/// Creates the instance on first access and sets WorldList only at that point, so an object
	/// made by calling the public constructor directly keeps a null WorldList.
	/// </summary>
	public static GlobalVariable Instance
    {
        get {
            if (instance == null)
            {
                instance = new GlobalVariable();
                instance.WorldList = GlobalSceneBuilder.Instance.getWorldList();
            }
            return instance; }
    }
    /// <summary>
    /// Runs before Instance sets WorldList, so the lists built here are ready as soon as the object
    /// exists.
    /// </summary>
    public GlobalVariable()
    {
        BBBombExplosionItemList = new ArrayList(new string[] { "BBEnemyBody", "BBEnemyHat", "BBBodyBomb", "BBBomb", "BubbleBlastInCage", "BBObj", "CubeBreaked" });

        SplashItemList = new ArrayList(new string[] { "CageCollider", "BBEnemyBody", "BBBody", "BBEnemyHat", "BBObj", "BubbleBlastShoot", "BubbleBlastInCage" });
    }
    #endregion Singleton

    #region Play Sound
    // Play a sound on the main camera using the "soundName" enumeration
    public static void playSound(enumSounds soundName)
    {
        // There is no default case, so a value without a case sends nothing. DontRequireReceiver
        // keeps Unity from logging an error when no component on the camera has the method.
        // Camera.main must find a camera tagged MainCamera, or the call fails on null.
        switch (soundName)
        {
        case enumSounds.beastSound:
            Camera.main.SendMessage("PlaybeastSound", SendMessageOptions.DontRequireReceiver);
            break;
        case enumSounds.boingSound:
            Camera.main.SendMessage("PlayboingSound", SendMessageOptions.DontRequireReceiver);
            break;
        case enumSounds.bottlebreakSound:
            Camera.main.SendMessage("PlaybottlebreakSound", SendMessageOptions.DontRequireReceiver);
            break;
        case enumSounds.cannonSound:
            Camera.main.SendMessage("PlaycannonSound", SendMessageOptions.DontRequireReceiver);
            break;
        case enumSounds.crateSound:
            Camera.main.SendMessage("PlaycrateSound", SendMessageOptions.DontRequireReceiver);
            break;
        case enumSounds.cryingSound:
            Camera.main.SendMessage("PlaycryingSound", SendMessageOptions.DontRequireReceiver);
            break;
        case enumSounds.fallingSound:
            Camera.main.SendMessage("PlayfallingSound", SendMessageOptions.DontRequireReceiver);
            break;
        case enumSounds.giftboxSound:
            Camera.main.SendMessage("PlaygiftboxSound", SendMessageOptions.DontRequireReceiver);
            break;
        case enumSounds.metalbongSound:
            Camera.main.SendMessage("PlaymetalbongSound", SendMessageOptions.DontRequireReceiver);
            break;
        case enumSounds.ouchSound:
            Camera.main.SendMessage("PlayouchSound", SendMessageOptions.DontRequireReceiver);
            break;
        case enumSounds.seaSound:
            Camera.main.SendMessage("PlayseaSound", SendMessageOptions.DontRequireReceiver);
            break;
        case enumSounds.slapSound:
            Camera.main.SendMessage("PlayslapSound", SendMessageOptions.DontRequireReceiver);
            break;
        case enumSounds.splashSound:
            Camera.main.SendMessage("PlaysplashSound", SendMessageOptions.DontRequireReceiver);
            break;
        case enumSounds.splashminiSound:
            Camera.main.SendMessage("PlaysplashminiSound", SendMessageOptions.DontRequireReceiver);
            break;
        case enumSounds.stoneSound:
            Camera.main.SendMessage("PlaystoneSound", SendMessageOptions.DontRequireReceiver);
            break;
        case enumSounds.surpriseSound:
            Camera.main.SendMessage("PlaysurpriseSound", SendMessageOptions.DontRequireReceiver);
            break;
        case enumSounds.swingSound:
            Camera.main.SendMessage("PlayswingSound", SendMessageOptions.DontRequireReceiver);
            break;
        case enumSounds.woodblonkSound:
            Camera.main.SendMessage("PlaywoodblonkSound", SendMessageOptions.DontRequireReceiver);
            break;
        case enumSounds.woohooSound:
            Camera.main.SendMessage("PlaywoohooSound", SendMessageOptions.DontRequireReceiver);
            break;
        case enumSounds.woohoo2Sound:
            Camera.main.SendMessage("Playwoohoo2Sound", SendMessageOptions.DontRequireReceiver);
            break;
        case enumSounds.youpiSound:
            Camera.main.SendMessage("PlayyoupiSound", SendMessageOptions.DontRequireReceiver);
            break;
        case enumSounds.star1Sound:
            Camera.main.SendMessage("Playstar1Sound", SendMessageOptions.DontRequireReceiver);
            break;
        case enumSounds.star2Sound:
            Camera.main.SendMessage("Playstar2Sound", SendMessageOptions.DontRequireReceiver);
            break;
        case enumSounds.star3Sound:
            Camera.main.SendMessage("Playstar3Sound", SendMessageOptions.DontRequireReceiver);
            break;
        case enumSounds.ambiance:
            Camera.main.SendMessage("Playambiance", SendMessageOptions.DontRequireReceiver);
            break;
        case enumSounds.goodjob:
            Camera.main.SendMessage("Playgoodjob", SendMessageOptions.DontRequireReceiver);
            break;
        case enumSounds.gameover:
            Camera.main.SendMessage("Playgameover", SendMessageOptions.DontRequireReceiver);
            break;
        case enumSounds.levelIntro:
            Camera.main.SendMessage("PlaylevelIntro", SendMessageOptions.DontRequireReceiver);
            break;
        }
    }
    #endregion
}
