/*
 * Holds one achievement's platform identifiers, message, analytics value, storage key and achieved
 * state for Unity and XML serialization, with AType and Mode left out of XML. Copy builds a new
 * instance from the definition fields only, so Mode, IsAchieved and AchievedTime start at their
 * defaults.
 */
using Common.Serialization;
using UnityEngine;
using System;
using System.Xml.Serialization;

[Serializable]
public class Achievement : ICopy<Achievement>
{
    [XmlIgnore]
    public AchievementType AType;

    [XmlIgnore]
    public GameModes Mode;

    [Space(10)]
    public int AchiValue;

    public string PrefKey;

    [Space(10)]
    public string IOSID;

    public string GPGID;

    public int SwarmID;

    [Space(10)]
    public string Message;

    public string AnalyticValue;

    [HideInInspector]
    public bool IsAchieved;

    [HideInInspector]
    public DateTime AchievedTime;


    public Achievement() { }

    public Achievement(int id, string ios, int swarmID, string gpid, string analyticName, string message, string prefKey = "")
    {
        IOSID = ios;
        SwarmID = swarmID;
        GPGID = gpid;
        Message = message;
        AnalyticValue = analyticName;
        // A null or empty prefKey falls back to the iOS identifier, so the key is empty only when
        // ios is too.
        PrefKey = string.IsNullOrEmpty(prefKey) ? IOSID : prefKey ;
    }

    public Achievement Copy()
    {
        return new Achievement()
        {
            AType = this.AType,
            AchiValue = this.AchiValue,
            IOSID = this.IOSID,
            SwarmID = this.SwarmID,
            GPGID = this.GPGID,
            Message = this.Message,
            AnalyticValue = this.AnalyticValue,
            PrefKey = this.PrefKey
        };
    }
}
