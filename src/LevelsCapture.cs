/*
 * Holds inspector controls for a capture run, namely start and stop flags, the first level and a
 * level count, and has no methods.
 */
using System.Collections;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

public class LevelsCapture : MonoBehaviour
{

    LevelsManagerPrefab lmp;
    [Header("Commandes")]
    public bool start = false;
    IEnumerator isCapturing;
    public bool stop = false;

    [Header("Paramètres")]
    public int startLevel = 1;
    public int nbLevels = 1;

}
