/*
 * Serializable data record for one achievement: its text, the count needed to unlock it, and two
 * icons.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Achievement
{
    public string ID;
    public string Name;
    public string Description;
    public int TargetValue;
    public Sprite IconComplete;
    public Sprite IconIncomplete;
}
