/*
 * Carries a button event's payload (a string and an optional extra object) plus the sender and
 * container, which are hidden from the Inspector; the parameterless constructor starts with empty
 * data and no sender or container.
 */
using System;
using UnityEngine;

[Serializable]
public class ButtonEventArgs
{
    public string Data;
    public GameObject ExtraGameObject;

    [HideInInspector]
    public Component Sender;
    [HideInInspector]
    public GameObject Container;

    public ButtonEventArgs()
        : this(null, string.Empty, null)
    {}

    public ButtonEventArgs(Component sender, string data, GameObject container)
    {
        this.Sender = sender;
        this.Data = data;
        this.Container = container;
    }

    public ButtonEventArgs(ButtonEventArgs args)
    {
        this.Sender = args.Sender;
        this.Data = args.Data;
        this.Container = args.Container;
    }
}
