/*
 * Starts the gameplay scene. It hides the currency HUD and then shows the gameplay objects for the
 * current game mode. That happens at once, or after a per-mode delay and/or after waiting until
 * the static CanBeInitialized flag is true. While waiting, a fog background covers the scene.
 * Afterwards the fog is dissolved by animating a _Decay value on a copied material, with the
 * camera depth changed around the dissolve. ShowGameplayElements turns on the mode's board object
 * and applies the include/exclude object lists for brawl modes and for the specific mode.
 */
using UnityEngine;
using UnityEngine.UI;
using SerializableDictionaries;
using System.Collections;

public class GameplayInitializer : MonoBehaviour
{
    [System.Serializable]
    public struct GameModeObjects
    {
        public GameObject[] includedObjects;
        public GameObject[] excludedObjects;
    }

    [System.Serializable]
    public class GameModesObjectsDictionary : EnumDictionary<GameModes, GameModeObjects>
    {

    }

    [System.Serializable]
    public class GameModesFloatDictionary : EnumDictionary<GameModes, float>
    {

    }

    public static GameplayInitializer instance;

    /// <summary>
    /// Static, so it is shared across instances and scene loads; while it is false, initialization
    /// waits in DelayedInit.
    /// </summary>
    private static bool canBeInitialized = true;
    public static bool CanBeInitialized { get { return canBeInitialized; } set { canBeInitialized = value; } }

    private int _Decay;
    private Material decayMaterial;

    public GameObject elrilio;
    public GameObject elrilio2;

    public GameModesFloatDictionary gameModesDelay;
    public GameModesObjectsDictionary gameModesObjects;
    public GameModeObjects brawlsObjects;
    public Image decayImage;
    public float decayDuration = 1.0f;


    void Awake()
    {
        instance = this;
    }
    
    void Start()
    {
        _Decay = Shader.PropertyToID("_Decay");
        // The material is copied so animating _Decay does not change the shared material asset
        // used by other images.
        decayMaterial = new Material(decayImage.material);
        decayMaterial.SetFloat(_Decay, 0.0f);
        decayImage.material = decayMaterial;

        Core.UI.HideWindow(AppModule.CurrencyHUDName);
        float delay = 0;
        gameModesDelay.TryGetValue(Singleton<GUtility>.Me.gameMode, out delay);
        // Modes with neither a delay nor a hold go straight to ShowGameplayElements without
        // showing the fog.
        if (!CanBeInitialized || delay >0)
        {
            StartCoroutine(DelayedInit(delay));
        }
        else
        {
            ShowGameplayElements();
        }
    }

    IEnumerator DelayedInit(float delay)
    {
        ShowInitFog();
        if(delay > 0)
            yield return new WaitForSeconds(delay);

        while (!CanBeInitialized)
        {
            yield return new WaitForEndOfFrame();
        }
        // Elements are activated before the fog starts to dissolve, so they are revealed
        // underneath it.
        ShowGameplayElements();
        HideInitFog();
    }

    public void ShowInitFog()
    {
        GameBackgroundsHandler.instance.SetFogBackgroundState(true);
    }
    
    public void HideInitFog()
    {
        // Held above everything during the dissolve, then returned to just above gameplay once the
        // fog is turned off.
        GameBackgroundsHandler.instance.SetCameraDepth(GameBackgroundsHandler.DepthType.AboveAll);
        StartCoroutine(HideInitFogCoroutine());
    }
    
    IEnumerator HideInitFogCoroutine()
    {
        // Example: with decayDuration 1 at 60 fps, _Decay rises by about 0.017 per frame over
        // roughly 60 frames.
        for(float t = 0.0f; t< 1.0f; t += Time.deltaTime / decayDuration)
        {
            decayMaterial.SetFloat(_Decay, Mathf.Clamp(t, 0.0f,1.0f));
            yield return new WaitForEndOfFrame();
        }
        GameBackgroundsHandler.instance.SetFogBackgroundState(false);
        GameBackgroundsHandler.instance.SetCameraDepth(GameBackgroundsHandler.DepthType.AboveGameplay);
    }   

    void ShowGameplayElements()
    {
        Core.UI.HideWindow(AppModule.BackgroundHUDName);
        // ElriLio2 uses its own board object; every other mode uses elrilio.
        if(Singleton<GUtility>.Me.gameMode == GameModes.ElriLio2)
        {
            elrilio2.SetActive(true);
        }
        else
        {
            elrilio.SetActive(true);
        }

        // Brawl lists are applied before the per-mode lists, so a mode entry can override a brawl
        // setting for the same object.
        if(GameModesHandler.IsBrawlMode(Singleton<GUtility>.Me.gameMode))
        {
            foreach(GameObject go in brawlsObjects.includedObjects)
            {
                go.SetActive(true);
            }
            foreach (GameObject go in brawlsObjects.excludedObjects)
            {
                go.SetActive(false);
            }
        }

        if(gameModesObjects.ContainsKey(Singleton<GUtility>.Me.gameMode))
        {
            foreach (GameObject go in gameModesObjects[Singleton<GUtility>.Me.gameMode].includedObjects)
            {
                go.SetActive(true);
            }
            foreach (GameObject go in gameModesObjects[Singleton<GUtility>.Me.gameMode].excludedObjects)
            {
                go.SetActive(false);
            }
        }
    }
}
