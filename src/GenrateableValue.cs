/*
 * Serializable rule for one generated board value, with a string form, two thresholds defaulting
 * to -1, an on/off switch and a spawn particle; Print logs all but the particle.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using SerializableDictionaries;

[Serializable]
public class GenrateableValue
{

    public int Value;
    public string BFValue;
    public int MinEmptyTileToGen = -1;
    public int MinTileBeforeThis = -1;
    public bool IsGentrate = true;
    public GameObject particleOnSpawn;

   public void Print()
   {
       Debug.Log("Value " + Value + " ,BFValue " + BFValue + ",MinEmptyTileToGen " + MinEmptyTileToGen + ",MinTileBeforeThis " + MinTileBeforeThis + ",IsGentrate " + IsGentrate);
   }
}
