/*
 * Keeps one instance alive across scene loads and rebuilds a level from LevelProfile data. It
 * first destroys every cage, monster, world, object and weather object in the scene. It then
 * instantiates, for each saved scene object, the ObjList prefab at the index of its name in
 * ObjNameList, so those two lists must stay parallel. It applies the saved transform and monster
 * hat. lvToLoad and isTuto are set before "SceneGame" loads, and OnLevelWasLoaded then calls
 * loadALevel with lvToLoad.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class LevelsManagerPrefab : MonoBehaviour
{
    //Main infos
    public bool isTuto;

    [SerializeField]
    private List<LevelProfile> _levelList = new List<LevelProfile>();

    [SerializeField]
    private List<LevelProfile> _tutoList = new List<LevelProfile>();

    [SerializeField]
    private List<Object> _objList = new List<Object>();

    [SerializeField]
    private List<string> _objNameList = new List<string>();

    /// <summary>
    /// Left at -1, loadALevel clears the scene, logs an error and builds nothing.
    /// </summary>
    [DoNotSerialize]
    public int lvToLoad = -1;

    public bool LoadWorld = true;

    public string[] cinematicName;

    //Singleton
    private static LevelsManagerPrefab instance;

    public static LevelsManagerPrefab Instance
    {
        get
        {
            return instance;
        }
    }

    private void Awake()
    {       
        // A second copy, such as one placed in a reloaded scene, is removed at once with its whole
        // GameObject, so the first instance stays the only one.
        if (instance != null && instance != this)
        {
            Destroy(this);
            DestroyImmediate(gameObject);
            Debug.Log("Destroy");
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    //Getters/Setters

    public List<LevelProfile> LevelList { get { return _levelList; } }
    public List<LevelProfile> TutoList { get { return _tutoList; } }
    public List<Object> ObjList { get { return _objList; } }
    public List<string> ObjNameList { get { return _objNameList; } }

    //Setters
    public void setLevelList(List<LevelProfile> lst)
    {
    }

    public void setTutoList(List<LevelProfile> lst)
    {
    }

    private void initPrefabLst()
    {
    }

    public void loadALevel(int rand)
    {
        // The victory sound and the looping twister sound are stopped only when a GameManager
        // exists.
        if (GameManager.Instance != null)
        {
            if (SoundEventManager.I.findcfg(BBPlayerPref.Instance.victory).isPlaying)
            {
                SoundEventManager.I.findcfg(BBPlayerPref.Instance.victory).Stop();
            }

            if (SoundEventManager.I.findcfg(BBPlayerPref.Instance.twister).isPlaying)
            {
                SoundEventManager.I.StopLoopNow(BBPlayerPref.Instance.twister);
            }
        }
        // Clearing runs before the index check, so even an invalid index leaves the scene empty.
        List<GameObject> toDestroy = new List<GameObject>();
        var cages = FindObjectsOfType<BBCage>().ToList().Select(t => t.gameObject).ToList();
        var monster = FindObjectsOfType<BBMonster>().ToList().Select(t => t.gameObject).ToList();
        var monde = FindObjectsOfType<BBWorld>().ToList().Select(t=> t.gameObject).ToList();
        var objets = FindObjectsOfType<BBObject>().ToList().Select(t => t.gameObject).ToList();
        var weathers = FindObjectsOfType<BBWeather>().ToList().Select(t => t.gameObject).ToList();
        toDestroy.AddRange(cages);
        toDestroy.AddRange(monster);
        toDestroy.AddRange(monde);
        toDestroy.AddRange(objets);
        toDestroy.AddRange(weathers);
        for (int i = 0; i < toDestroy.Count; i++)
        {
            DestroyImmediate(toDestroy[i]);
        }

        // The range is checked against _levelList even in tutorial mode.
        if (rand < 0 || rand >= _levelList.Count)
        {
            Debug.LogError("rand n'a pas une valeur valide ! (rand=)" + rand);
            return;
        }
        

        //Creating level
        LevelProfile selectedLevel = _levelList[rand];
        if(isTuto)
        {
            // Tutorial indices are one-based: rand = 1 selects _tutoList[0].
            selectedLevel = _tutoList[rand - 1];
        }
        for (int i = 0; i < selectedLevel.sceneObjects.Count; i++)
        {

            // A name missing from ObjNameList gives IndexOf -1, and the list indexer then throws.
            Object currentObj = ObjList[ObjNameList.IndexOf(selectedLevel.sceneObjects[i].name)];
            GameObject instanciatedObj = Instantiate(currentObj) as GameObject;
            // With LoadWorld false, world prefabs are dropped, and since the old world was
            // destroyed above, none remains.
            if (instanciatedObj.GetComponent<BBWorld>() != null && !LoadWorld)
            {
                DestroyImmediate(instanciatedObj);
                continue;
            }
                instanciatedObj.transform.position = selectedLevel.sceneObjects[i].position;
            instanciatedObj.transform.rotation = selectedLevel.sceneObjects[i].rotation;
            instanciatedObj.transform.localScale = selectedLevel.sceneObjects[i].scale;
            instanciatedObj.name = selectedLevel.sceneObjects[i].name;
            if (instanciatedObj.GetComponent<BBMonster>() != null)
            {
                instanciatedObj.GetComponent<BBMonster>().hatType = selectedLevel.sceneObjects[i].HatType;
                // The tutorial target flag is copied only in tutorial mode and only when it is
                // true, so it is never set to false here.
                if(isTuto && selectedLevel.sceneObjects[i].tutoTarget)
                {
                    instanciatedObj.GetComponent<BBMonster>().isTutoTarget = selectedLevel.sceneObjects[i].tutoTarget;
                }
            }
            // Resets the flag so that later checks of hasChanged see only movement after spawning.
            instanciatedObj.transform.hasChanged = false;

        }
    }

    /// <summary>
    /// Non-tutorial variant: it does nothing in tutorial mode, has no range check, and never copies
    /// tutorial target flags.
    /// </summary>
    public void LoadALevel(int rand)
    {
        if(isTuto)
        {
            return;
        }
        List<GameObject> toDestroy = new List<GameObject>();
        var cages = FindObjectsOfType<BBCage>().ToList().Select(t => t.gameObject).ToList();
        var monster = FindObjectsOfType<BBMonster>().ToList().Select(t => t.gameObject).ToList();
        var monde = FindObjectsOfType<BBWorld>().ToList().Select(t => t.gameObject).ToList();
        var objets = FindObjectsOfType<BBObject>().ToList().Select(t => t.gameObject).ToList();
        var weathers = FindObjectsOfType<BBWeather>().ToList().Select(t => t.gameObject).ToList();
        toDestroy.AddRange(cages);
        toDestroy.AddRange(monster);
        toDestroy.AddRange(monde);
        toDestroy.AddRange(objets);
        toDestroy.AddRange(weathers);
        for (int i = 0; i < toDestroy.Count; i++)
        {
            DestroyImmediate(toDestroy[i]);
        }

        //Creating level
        LevelProfile selectedLevel = _levelList[rand];
        for (int i = 0; i < selectedLevel.sceneObjects.Count; i++)
        {

            Object currentObj = ObjList[ObjNameList.IndexOf(selectedLevel.sceneObjects[i].name)];
            GameObject instanciatedObj = Instantiate(currentObj) as GameObject;
            if (instanciatedObj.GetComponent<BBWorld>() != null && !LoadWorld)
            {
                DestroyImmediate(instanciatedObj);
                continue;
            }
            instanciatedObj.transform.position = selectedLevel.sceneObjects[i].position;
            instanciatedObj.transform.rotation = selectedLevel.sceneObjects[i].rotation;
            instanciatedObj.transform.localScale = selectedLevel.sceneObjects[i].scale;
            instanciatedObj.name = selectedLevel.sceneObjects[i].name;
            if (instanciatedObj.GetComponent<BBMonster>() != null)
            {
                instanciatedObj.GetComponent<BBMonster>().hatType = selectedLevel.sceneObjects[i].HatType;
            }
            instanciatedObj.transform.hasChanged = false;
        }
    }

    /// <summary>
    /// Unity calls this after each scene load, but the work runs only when the active scene is
    /// named "SceneGame".
    /// </summary>
    public void OnLevelWasLoaded(int level)
    {
        if (SceneManager.GetActiveScene().name == "SceneGame")
        {
            // Calling Awake again keeps this object registered and persistent, because instance
            // already equals this.
            Awake();
            loadALevel(lvToLoad);
            Debug.Log("Sceneloaded");
        }
    }

    public void ImNotATutoLevel()
    {
        isTuto = false;
    }

    public void KillMeIfIamFamous(bool forceKill = false)
    {
        Debug.LogError("Pourquoi tant de haine ??? (TODO, je kill pas pour le moment tant que je sers à rien");
    }
}
