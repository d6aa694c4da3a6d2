/*
 * Serializable bonus rule: a trigger value, an amount and an effect with one integer parameter.
 */
using UnityEngine;
using System;

[Serializable]
public class BonusSetting 
{
    public enum eBonusEffect
    {
        None = 0,
        InsertOtherValue,
        ClearNeighbours,
    }

    public int BonusAt;
    public int BonusValue;
    public eBonusEffect BonusEffect;
    public int EffectParam;
}
