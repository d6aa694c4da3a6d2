/*
 * Exposes a shared server clock. The instance is found in the scene on first access and owns a
 * server date-time object. That object requests the time in Start and again on each menu entry
 * until a value has been received.
 */
using UnityEngine;
using Valtanix;

public class ServerTime : MonoBehaviour
{
    public static ServerTime ins
    {
        get
        {
            if (_ins == null)
            {
                _ins = FindObjectOfType(typeof(ServerTime)) as ServerTime;
            }
            return _ins;
        }
    }

    public static System.DateTime Current
    {
        // Requires Start to have run first, because the inner object is created there.
        get { return ins.serverTime.Current; }
    }

    public static bool WasReceived
    {
        get { return ins.serverTime.WasReceived; }
    }

    static ServerTime _ins = null;
    ServerDateTime serverTime;

    void Start()
    {
        serverTime = new ServerDateTime();
        serverTime.ResendDateTimeSetRequest();

        serverTime.FailedToReceive += ServerTime_FailedToReceive;
        serverTime.ReceivedSuccessfully += ServerTime_ReceivedSuccessfully;
        MenuState.OnMenuEnter += MenuState_OnMenuEnter;
    }

    void MenuState_OnMenuEnter()
    {
        if (!serverTime.WasReceived)
            serverTime.ResendDateTimeSetRequest();
    }

    void ServerTime_FailedToReceive()
    {
    }

    void ServerTime_ReceivedSuccessfully()
    {
    }
}
