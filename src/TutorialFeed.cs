/*
 * Describes tutorial steps: TutorialCell places a value at an X, Y position, and TutorialFeed
 * groups cells with a message, a target position and three hand and fade flags. Both constructors
 * keep the given list itself, turn hand movement on and pumping and fading off; the two-argument
 * form targets Vector2.zero.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class TutorialCell
{
    public int X;
    public int Y;
    public int Value;
    public TutorialCell(int x,int y,int val)
    {
        X = x;
        Y = y;
        Value = val;
    }
}

[Serializable]
public class TutorialFeed
{
    public List<TutorialCell> Cells;
    public string Message;
    public Vector2 TargetPos;
    public bool IsHandMove;
    public bool IsHandPump;
    public bool IsFadeCells;

    public TutorialFeed(List<TutorialCell> cells, string message)
    {
        Cells = cells;
        Message = message;
        TargetPos = Vector2.zero;
        IsHandMove = true;
        IsHandPump = false;
        IsFadeCells = false;
    }
    public TutorialFeed(List<TutorialCell> cells, string message,Vector2 targetPos)
    {
        Cells = cells;
        Message = message;
        TargetPos = targetPos;
        IsHandMove = true;
        IsHandPump = false;
        IsFadeCells = false;
    }



}
