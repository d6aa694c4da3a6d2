/*
 * Base layout for a rendered share image. OnWillShare activates the object and fills in the score,
 * the game name, the highscore or default variant and the background colour, and OnWillHide
 * deactivates it again. Each referenced component is optional, and null ones are skipped.
 */
using UnityEngine;
using Valtanix.UI;
using UnityEngine.UI;

public class ShareLayout : MonoBehaviour {

    public Label scoreLabel;
    public Label gameNameLabel;

    public GameObject defaultObject;
    public GameObject highscoreObject;

    public Camera camera;
    public Canvas canvas;
    public Image background;

    public int layoutVersion  = 0;
    public int width = 548;
    public int height = 431;

    public virtual void OnWillShare(string score)
    {
        OnWillShare(score , string.Empty , false,Color.white);
    }

    public virtual void OnWillShare(string score,string gameName,bool isHighscore,Color backgroundColor)
    {
        gameObject.SetActive(true);

        if(scoreLabel!=null)
        {
            // A label with parameters gets the score as its first parameter, and a label without
            // parameters has its whole text replaced.
            if(scoreLabel.Parameters.Count >0)
            {
                scoreLabel.SetParameter(0,score);
            }
            else
            {
                scoreLabel.SetTextDirectly(score);
            }
        }
        
        if(gameNameLabel!=null)
        {
            gameNameLabel.SetTextDirectly(gameName);
        }

        if(highscoreObject!=null)
        {
            highscoreObject.SetActive(isHighscore);
        } 

         // The highscore and default objects are toggled opposite to each other, so only one of
         // them shows when both are set.
         if(defaultObject!=null)
        {
            defaultObject.SetActive(!isHighscore);
        } 

        if(background !=null)
        {
            background.color = backgroundColor;
        }

    }

    public virtual void OnWillHide()
    {
        gameObject.SetActive(false);
    }

}
