/*
 * Serializable looped-battle record holding a string ID and an integer weight.
 */
using System;
using UnityEngine;

[Serializable]
public class LoopBattle
{
    public string ID;
    public int weight;
}
