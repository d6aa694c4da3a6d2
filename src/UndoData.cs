/*
 * One undo snapshot; only the board string goes to XML, while score and next values are XmlIgnore,
 * starting at 0 and an empty list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;

[Serializable]
public class UndoData
{
    public string LastBoard;

    [XmlIgnore]
    public int LastScore;

    [XmlIgnore]
    public List<RandValueInfo> LastNext;

    public UndoData()
    {
        LastBoard = string.Empty;
        LastScore = 0;
        LastNext = new List<RandValueInfo>();
    }
}
