using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Polls a web page every poolingRate seconds and reports the connected state to the registered
/// listeners.
/// </summary>
public class InternetStatus : MonoBehaviour
{
    static public InternetStatus instance;

    const float poolingRate = 1;
    WWW www;
    const string poolingPage = "http://google.com";

    bool _connected;

    bool checkConnectionInProgress = false;
    bool monitorIsActivated = false;

    private bool breakMonitorSystem = false;
    private event Action<bool> OnConnectionStatusChange;

    void Awake()
    {
        instance = this;
        // Runs before any listener is added, so no event is sent here.
        connectedToInternet = false;
    }
    
    ///'StartCheck' function is for initialize internet checking system
    public void StartCheck(Action<bool> myVoid)
    {

        //Adding input Action as internet status change event
        OnConnectionStatusChange += myVoid;

        //activating monitor counter
        breakMonitorSystem = false;

        //Checking for internet monitor system status
        if (monitorIsActivated)
            return;

        //Starting internet monitor system
        StartCoroutine(MonitorInternetConnection());
    }

    ///'StopCheck' function want to stop internet checking system and clear internet checking events somewhere once you called
    ///for this function parameter your input should be same with initialize function
    public void StopCheck(Action<bool> myVoid)
    {
        //Removing input Action as internet status change event
        this.OnConnectionStatusChange -= myVoid;
    
        //Stoping internet monitor system
        breakMonitorSystem = true;

    }

    ///'MonitorInternetConnection' function is checking internet status and stoping itself when StopCheck is called
    public IEnumerator MonitorInternetConnection()
    {
        //Activete monitor system
        monitorIsActivated = true;

        //Chekcing internet connectinon first time it was activated
        yield return StartCoroutine(CheckInternetConnection(true));

        //Chekcing internet connectinon continously until break order
        while (!breakMonitorSystem)
        {
            //wait
            yield return new WaitForSecondsRealtime(poolingRate);

            //Stop to check when there is still checken process
            if (!checkConnectionInProgress)
                yield return StartCoroutine(CheckInternetConnection());
        }

        //Disable monitor system
        monitorIsActivated = false;

    }

    ///'CheckInternetConnection' function is checking internet status and react when there is a connection status change
    public IEnumerator CheckInternetConnection(bool forceEvent = false)
    {

        //Lock a new check with stating process
        checkConnectionInProgress = true;

        //Check physical reachability internet acces
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            //Wait a frame for some proccess
            yield return new WaitForEndOfFrame();

            //Create a new download request to pooling page
            www = new WWW(poolingPage);

            //waiting request
            yield return www;

            //Check internet connection status change and calling event due to satuation
            //Target Error: timeout might be occur
            if (www.error != null)
            {
                // The state is always reassigned when it changes or when forceEvent is set, and
                // each reassignment notifies listeners. The first check always forces this, so
                // listeners get an initial state.
                if (connectedToInternet || forceEvent)//Data connection true and has processing code
                    connectedToInternet = false;

            }
            else //Target Status: OK
            {
                if (!connectedToInternet || forceEvent)//Data connection false and has processing code
                    connectedToInternet = true;
            }
        }

        //Check internet connection status change and calling event due to satuation
        //Target Error: no internet access
        else
        {
            if (connectedToInternet || forceEvent)//Data connection true and has processing code
                connectedToInternet = false;
        }

        //Unlock checking system for a new check
        checkConnectionInProgress = false;

    }


    //Register geting connection status
    public bool connectedToInternet
    {

        //get connection status (Done)
        get
        {
            return _connected;
        }

        //Check a internet connection status change and send a event if it is changed
        private set
        {
            //change internet connection status
            _connected = value;

            //send a event if it is changed
            if (OnConnectionStatusChange != null)
                OnConnectionStatusChange(value);
        }
    }
}
