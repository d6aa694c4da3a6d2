/*
 * Runs HTTP requests through Unity's WWW class as coroutines on one lazily created host object
 * that survives scene loads. Send starts the coroutine, and SendRequest checks the request once
 * per frame. It calls the callback when the download finishes, or once ten seconds of Time.time
 * have passed, in which case the callback sees isDone still false.
 */
using System;
using System.Collections;
using UnityEngine;

public class WebSocket : MonoBehaviour
{
    static readonly float timeout = 10;

    static WebSocket _Instance;
    static WebSocket Instance
    {
        get
        {
            if (_Instance == null)
            {
                GameObject go = new GameObject("ZENVINIAWebSocket");
                DontDestroyOnLoad(go);
                go.AddComponent<WebSocket>();
                _Instance = go.GetComponent<WebSocket>();
            }
            return _Instance;
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public static void Send(Action<WWW> Callback, string url, WWWForm form = null)
    {
        Instance.StartCoroutine(SendRequest(Callback, url, form));
    }

    static IEnumerator SendRequest(Action<WWW> Callback, string url, WWWForm form = null)
    {
        var www = (form == null ? new WWW(url) : new WWW(url, form));

        var requestStartTime = Time.time;
        while (!www.isDone)
        {
            yield return null;

            if (Time.time > requestStartTime + timeout)
            {
                break;
            }
        }

        Callback(www);
    }
}
