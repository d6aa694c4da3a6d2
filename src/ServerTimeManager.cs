/*
 * Fetches server time over HTTP in a coroutine, with at most one request running at a time. It
 * stores the parsed time and the local UTC moment it arrived, so callers can extrapolate the
 * current server time. It polls every 0.05 seconds and gives up after 30 seconds.
 */
using UnityEngine;
using System.Collections;
using System;
using Valtanix.Unity;

public class ServerTimeManager
{
    private const float timeout = 30.0f; 
    public static bool isServerTimeRetrieved = false;
    public static System.DateTime serverTimeData = new DateTime();
    public static System.DateTime serverTimeLastUpdate = new DateTime();

    static bool isTestMode = false;

    public static bool IsTestMode
    {
        get
        {
            return false;
        }
        set
        {
        }
    }
	
	static IEnumerator requestServerTime = null;

	static IEnumerator RequestServerTime()
	{
		WWW www = new WWW("http://servertime.example/date.php");

        float requestStartTime = Time.time;
        while (!www.isDone)
        {
            yield return ((ICoroutineHost)Core.MonoBehaviourHost).StartCoroutine(PMUtils.WaitForSecondsRealTime(0.05f));
            if (Time.time > requestStartTime + timeout)
            {
                // The field is cleared on timeout and on completion, so RequestSynch can start a
                // new request.
                requestServerTime = null;
                yield break;
            }
        }			    
		
		DateTime t;
		// On a network error or unparsable text, the previous values and the retrieved flag stay
		// unchanged.
		if (www.error == null && DateTime.TryParse(www.text, out t)) 
		{
            isServerTimeRetrieved = true;
            serverTimeData = t;
            serverTimeLastUpdate = System.DateTime.UtcNow;
		}
		
		requestServerTime = null;
	}

    public static void RequestSynch()
    {
        if (requestServerTime == null)
        {
            requestServerTime = RequestServerTime();
            ((ICoroutineHost)Core.MonoBehaviourHost).StartCoroutine(requestServerTime);
        }
    }

	public static void SetServerTime(DateTime dateTime)
	{
	}

}
