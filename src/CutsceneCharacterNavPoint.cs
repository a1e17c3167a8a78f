/*
 * Holds one movement target: a Transform or a fixed position, a speed, a turn scale and flags that
 * the character's navigation reads.
 */
#pragma warning disable 0649
using System;
using UnityEngine;

/// <summary>
/// Cutscene character nav point.
/// </summary>
[System.Serializable]
public class CutsceneCharacterNavPoint {
    #region Public members

    public Vector3 position;
    public Transform transform;
    public float speed;
    public float turnSpeedScaler;
    public Transform lookAt;
    public bool autoRemove;
    public bool instantMove;
    public bool dontUse;

    #endregion


    #region Orientation and setup

    public CutsceneCharacterNavPoint () {
        this.speed = 1;
        this.turnSpeedScaler = 1;
        this.autoRemove = true;
        // Because dontUse starts true, a point built directly is ignored until it is cleared, as
        // SetDistination does.
        this.dontUse = true;        
    }

    #endregion


    #region Public methods

    /// <summary>
    /// Gets the position.
    /// </summary>
    public Vector3 GetPosition() {
        // A set Transform wins over position, so a moving target is followed.
        return (this.transform) ? this.transform.position : this.position;
    }

    #endregion

}
