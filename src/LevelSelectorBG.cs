/*
 * Background segment of the level selector that shows one page of 20 levels. Awake gathers the
 * LevelSelectorRepere children and places the first three by name. SetPosition takes a page index
 * and puts a pooled LevelSelectorCube on each LevelSelectorPoint child. It maps cube i to level
 * cursor*20+i and sets the lock, star count, video lock and material from the saved player data
 * and the LevelSelectorManager settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LevelSelectorBG : MonoBehaviour
{
	public LevelSelectorManager.enumLevelSelectorWorldType worldType;

	public TMPro.TextMeshPro BeginSign;

	public int worldIndex = -1 ;

	public LevelSelectorCube LevelSelectorCubePrefab;

	public LevelSelectorRepere[] reperes;

	private int _cursor = 1;
    private bool isActif = true;

	public int Cursor
	{
		get { return _cursor; }
	}

	private void Awake()
	{
		
		// The array first holds the children in hierarchy order. Slots 0 to 2 are then overwritten
		// by whether a name contains "1", "2" or "3", tested in that order, so a name like "12"
		// goes to slot 0.
		reperes = GetComponentsInChildren<LevelSelectorRepere>();
		foreach (var item in GetComponentsInChildren<LevelSelectorRepere>())
		{
			if (item.name.Contains("1"))
			{
				reperes[0] = item;
			}
			else if (item.name.Contains("2"))
			{
				reperes[1] = item;
			}
			else if (item.name.Contains("3"))
			{
				reperes[2] = item;
			}
		}
	}
	// Update is called once per frame
	void Update ()
	{


    }

	public void SetPosition(int cursor)
	{
        _cursor = cursor;
		List<LevelSelectorPoint> points = gameObject.GetComponentsInChildren<LevelSelectorPoint>().ToList();
		for (int i = 0; i < points.Count; i++)
		{
			// The point's world position is written as the cube's localPosition, and the cube is
			// then parented under this object's second child, which keeps its world position.
			LevelSelectorCube point = LevelSelectorCubePrefab.GetPool(true).FastInstantiate<LevelSelectorCube>();
			point.transform.localPosition = points[i].transform.position;
			point.transform.SetParent(transform.GetChild(1));
			point.transform.eulerAngles = new Vector3(0, 180, 0);

			// Example: page 2, point 5 is level 45, and it gets the halo when 45 equals StartLv.
			if(cursor * 20 + i == LevelSelectorManager.Instance.StartLv)
			{
				GameObject halo = (GameObject)Instantiate(LevelSelectorManager.Instance.haloForNextLv, point.transform.position, point.transform.rotation);
				halo.transform.SetParent(point.transform);
			}

            // A slot past the end of the level list has no level. It is marked with level -1000,
            // stays locked, and has -1 stars.
            if (cursor * 20 + i >= LevelsManagerPrefab.Instance.LevelList.Count)
            {
                point.level = -1000;
                point.isLock = true;
                point.nbStar = -1;
            }
            else
            {
                point.level = cursor * 20 + i;
                point.level %= LevelsManagerPrefab.Instance.LevelList.Count;
                point.isLock = true;
                // Level 0 is always open. Any other level opens once the level before it has at
                // least one star. This means starPerLevel must have an entry for every level
                // index.
                if (point.level == 0)
                {
                    point.isLock = false; //First level always unlock
                }
                else if (BBPlayerPref.Instance.starPerLevel[point.level - 1] > 0)
                {
                    point.isLock = false;
                }
                point.nbStar = BBPlayerPref.Instance.starPerLevel[point.level];

                // The video lock is cleared only here. Other levels keep whatever video-lock state
                // the cube already has.
                if (point.level < 20 || BBPlayerPref.Instance.allLevelsUnlock.val) //  We unlock the 20 first level for players
                {
                    point.videoImage.gameObject.SetActive(false);
                    point.isLockByVideo = false;
                }
            }

            // The locked state decides which shared material the cube body uses.
            if (point.isLock)
			{
				point.body.sharedMaterial = LevelSelectorManager.Instance.MaterialButtonOff;
			}
			else
            {
                    point.body.sharedMaterial = LevelSelectorManager.Instance.MaterialButtonOn;

            }
		}
	}
}
