/*
 * Fades the CanvasGroup on this object toward a target alpha in a coroutine. Any fade still
 * running is stopped first, so two fades never fight over the same alpha.
 */
using System.Collections;
using UnityEngine;

public class CanvasGroupAlpha : MonoBehaviour
{
    Coroutine fadeCoro;

    public void FadeAlpha(float targetAlpha, float duration)
    {
        if (fadeCoro != null)
            StopCoroutine(fadeCoro);
        fadeCoro = StartCoroutine(FadeAlphaCanvasGroup(GetComponent<CanvasGroup>(), targetAlpha, duration));
    }

    public static IEnumerator FadeAlphaCanvasGroup(CanvasGroup canvas, float targetAlpha, float duration)
    {
        float diffAlpha = targetAlpha - canvas.alpha;

        float counter = 0f;

        // With a duration of zero or less the loop is skipped, so no division by zero happens and
        // the alpha is set at once.
        while (counter < duration)
        {
            // Each frame adds a share of the starting difference in proportion to the frame time;
            // for example, 1 to 0 over 0.5s with 0.1s frames subtracts 0.2 per frame.
            float alphaAmount = canvas.alpha + (Time.deltaTime * diffAlpha / duration);
            canvas.alpha = alphaAmount;
            counter += Time.deltaTime;
            yield return null;
        }
        // Snaps to the exact target, since the summed steps can overshoot or fall short.
        canvas.alpha = targetAlpha;
    }
}
