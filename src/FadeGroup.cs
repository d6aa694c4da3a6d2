/*
 * Fades a group of objects, including their children, when the component starts, ignoring time
 * scale. The alpha is first snapped to STValue in 0.01 s, then after a short wait it is tweened to
 * ENValue over FadeTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FadeGroup : MonoBehaviour
{
    [HideInInspector]
    public float FadeWait;
    public List<GameObject> FadeObjects;
    [Range(0f, 5f)] public float FadeTime = 1f;
    [Range(0f, 1f)] public float STValue = 1f;
    [Range(0f, 1f)] public float ENValue = 0f;

    private IEnumerator Start()
    {
        // The total time of the sequence plus a margin; with FadeTime 1 this is 0.2 + 1 + 0.04 =
        // 1.24 seconds.
        FadeWait = .2f + FadeTime + .04f;
        for (int i = 0; i < FadeObjects.Count; i++)
        {
            iTween.ColorTo(FadeObjects[i], iTween.Hash("a", STValue, "time", .01f,
                "isignoretimescale", true, "includechildren", true));
        }

        // The short wait lets the near-instant snap to STValue finish before the real fade is
        // started from that alpha.
        yield return StartCoroutine(ElriLio.GameEngine.Wait(.02f));
       
        for (int i = 0; i < FadeObjects.Count; i++)
        {
            // A FadeTime of 0 is allowed by the range and makes this fade end almost at once.
            iTween.ColorTo(FadeObjects[i], iTween.Hash("a", ENValue, "time", FadeTime,
                "isignoretimescale", true, "includechildren", true));
        }

       yield return StartCoroutine(ElriLio.GameEngine.Wait(FadeTime+ .04f));

    }
}
