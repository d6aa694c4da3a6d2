using UnityEngine;
using Valtanix.UI;

/// <summary>
/// Shows the current highscore and hides itself while it is zero.
/// </summary>
public class HighscoreLabel : MonoBehaviour
{
    public Label label;

    void OnEnable()
    {
        GUtility.OnHighscoreUpdate += UpdateScore;
        UpdateScore(HighscoreHandler.GetCurrentHighScore());
    }

    void OnDisable()
    {
        GUtility.OnHighscoreUpdate -= UpdateScore;
    }

    void UpdateScore(int score)
    {
        if (score == 0)
        {
            // Hiding this object fires OnDisable, which unsubscribes, so a later new highscore
            // will not show it again until it is re-enabled elsewhere.
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
            label.SetTextDirectly(score.ToString());
        }
    }
}
