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
        GUtility.OnHighscoreUpdate -= UpdateScore;
        GUtility.OnHighscoreUpdate += UpdateScore;
        UpdateScore(HighscoreHandler.GetCurrentHighScore());
    }

    void OnDisable()
    {
        if (gameObject.activeSelf)
            GUtility.OnHighscoreUpdate -= UpdateScore;
    }

    void OnDestroy()
    {
        GUtility.OnHighscoreUpdate -= UpdateScore;
    }

    void UpdateScore(int score)
    {
        if (score == 0)
        {
            // Hiding this object fires OnDisable, which keeps the subscription while hidden, so a later
            // new highscore shows it again.
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
            label.SetTextDirectly(score.ToString());
        }
    }
}
