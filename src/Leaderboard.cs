/*
 * Serializable leaderboard entry: a LeaderboardType plus two string identifiers and one integer
 * identifier.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

[Serializable]
public class Leaderboard
{

    [Space(10)]
    public LeaderboardType LType;

    [Space(10)]
    public string LBoardIOS;

    public string LBoardGPGService;

    public int LBoardSwarm;

    public Leaderboard() { }

}
