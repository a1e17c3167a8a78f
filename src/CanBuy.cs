/*
 * Holds references to purchase and blocked sounds; Start and Update are empty.
 */
using UnityEngine;

public class CanBuy : MonoBehaviour
{
    public RefAudioClip buy;
    public RefAudioClip block;

    void Start()
    {

    }

    void Update()
    {

    }

}
