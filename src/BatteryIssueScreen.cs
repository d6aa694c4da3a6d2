/*
 * Runs an energy meter for a game mode. Every tile move costs 10 energy, a merge gains combo² × 5
 * + 5, and a tile bonus gains 25 after one second. Energy is kept between 0 and maxBatteryEnergy.
 * It is saved as text in the current mode's AdditionalData, so it carries over between sessions.
 * The displayed value animates toward the actual one. When energy reaches 0, a delayed check ends
 * the game through the board's special game-over path and blocks further gains until the battery
 * is refilled.
 */
using Valtanix.UI;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BatteryIssueScreen : MonoBehaviour
{
    private Coroutine energyCoroutine = null;
    private Coroutine particlesCoroutine = null;
    private bool blockGain = false;

    public Canvas canvas;
    public Image fillImage;
    public Color minFillColor;
    public Color maxFillColor;
    public Color particleColor;
    public Label batteryValue;

    public float actEnergy = 100;
    public float visibleEnergy = 100;
    private Vector2 tempSizeDelta = new Vector2(212, 0);

    public float maxBatteryEnergy = 100;
    public float animationDuration = 0.1f;
    public float maxFillHeight = 350;

    void Start()
    {
        // A failed parse leaves actEnergy at 0, so empty or unreadable saved data, or a saved 0,
        // is treated as an empty battery and refilled to full.
        float.TryParse(Singleton<GUtility>.Me.CurPMode.AdditionalData, out actEnergy);
        if (actEnergy == 0)
        {
            RefillBattery();
        }
        else
        {
            UpdateBatteryState(true);
        }
    }
    void OnEnable()
    {
        // OnEnable runs before Start, so the saved value is parsed here as well to draw the meter
        // correctly on the first frame.
        float.TryParse(Singleton<GUtility>.Me.CurPMode.AdditionalData, out actEnergy);
        canvas.worldCamera = Singleton<BoardBehaviour>.Me.GPCam;
        canvas.planeDistance = 10;
        // Keeps the fill width from the layout so only the height changes; read before the first
        // write below, which OnEnable makes ahead of Start.
        tempSizeDelta.x = fillImage.rectTransform.sizeDelta.x;
        UpdateBatteryState(true);

        GUtility.OnGameRestart += OnGameRestart;
        GUtility.OnNewGame += GUtility_OnNewGame;
        GUtility.OnGameOver += OnGameOver;
        BoardBehaviour.OnTilesMerge += OnTilesMerge;
        BoardBehaviour.OnTileMove += OnTileMove;
        BoardBehaviour.OnTileBonus += OnTileBonus;
        CustomParticlesHandler.instance.ComboTextMethod += MergeParticles;
    }

    void OnDisable()
    {
        GUtility.OnGameRestart -= OnGameRestart;
        GUtility.OnNewGame -= GUtility_OnNewGame;
        GUtility.OnGameOver -= OnGameOver;
        BoardBehaviour.OnTilesMerge -= OnTilesMerge;
        BoardBehaviour.OnTileMove -= OnTileMove;
        BoardBehaviour.OnTileBonus -= OnTileBonus;
        CustomParticlesHandler.instance.ComboTextMethod -= MergeParticles;
    }

    /// <summary>
    /// Combo 0 gives 5, combo 1 gives 10, combo 2 gives 25 and combo 3 gives 50.
    /// </summary>
    float GetEnergyForCombo(int combo)
    {
        return (combo * combo * 5.0f) + 5.0f;
    }
    
    void OnTilesMerge(int combo)
    {
        IncreaseBatteryValue(GetEnergyForCombo(combo));
    }

    void OnTileMove(float moveDuration)
    {
        // The move's duration is forwarded as the game-over delay, so an empty battery is only
        // judged after the move animation finishes.
        DecreaseBatteryValue(10.0f, moveDuration);
    }

    void OnTileBonus(BonusSetting.eBonusEffect bonusType, TileBehaviour tile)
    {
        // The particle appears slightly below the tile and 4 units closer along z.
        StartCoroutine(TileBonusParticle(tile.transform.position + new Vector3(0, -0.3f, -4)));
    }

    IEnumerator TileBonusParticle(Vector3 position)
    {
        yield return new WaitForSeconds(1.0f);
        IncreaseBatteryValue(25.0f);
        CustomParticlesHandler.instance.CreateEnergyGainParticle("+25%", position, particleColor);
    }

    void OnGameRestart()
    {
        RefillBattery(false);
    }

    void GUtility_OnNewGame()
    {
        RefillBattery(false);
    }
    
    void OnGameOver()
    {
        // Stores a full battery for the next session without updating the meter on screen.
        actEnergy = maxBatteryEnergy;
        Singleton<GUtility>.Me.CurPMode.AdditionalData = actEnergy.ToString();
    }

    IEnumerator GameOverCoroutine(float gameOverDelay)
    {
        // Waits out the move, one more frame and a further second of real time. It then rechecks
        // both energy and game state, because a merge in that window may have raised the energy
        // above zero again.
        yield return new WaitForSecondsRealtime(gameOverDelay);
        yield return new WaitForEndOfFrame();
        yield return new WaitForSecondsRealtime(1.0f);
        if (actEnergy <= 0.0f && Singleton<GUtility>.Me.GameStatus == GamePlayState.Gameplay)
        {
            Singleton<BoardBehaviour>.Me.BrawlSpecialGameOver(true);
            // Once the game is over, later merges or bonuses can no longer add energy; only
            // RefillBattery clears this.
            blockGain = true;
        }
    }

    void DecreaseBatteryValue(float value, float gameOverDelay)
    {
        actEnergy -= value;
        if(actEnergy <= 0.0f)
        {
            // Energy is clamped at zero, and each call that reaches it starts its own delayed
            // check.
            actEnergy = 0.0f;
            StartCoroutine(GameOverCoroutine(gameOverDelay));
        }

        UpdateBatteryState();
    }

    void IncreaseBatteryValue(float value)
    {
        if (!blockGain)
        {
            actEnergy += value;
            if (actEnergy > maxBatteryEnergy)
            {
                // Example: 95 plus a combo-1 merge of 10 is capped at 100.
                actEnergy = maxBatteryEnergy;
            }

            UpdateBatteryState();
        }
    }

    void RefillBattery(bool immediately = true)
    {
        // Clears the gain block set by a game over. Restart and new game pass false so the meter
        // animates up instead of snapping.
        blockGain = false;
        actEnergy = maxBatteryEnergy;
        Singleton<GUtility>.Me.CurPMode.AdditionalData = actEnergy.ToString();
        UpdateBatteryState(immediately);
    }
    
    void UpdateBatteryState(bool immediately = false)
    {
        // The immediate path always saves and snaps the display.
        if (immediately)
        {
            Singleton<GUtility>.Me.CurPMode.AdditionalData = actEnergy.ToString();
            StopEnergyCoroutine();
            SetVisibleEnergy(actEnergy);
        }
        else if (Mathf.Abs(visibleEnergy - actEnergy) >= 0.01f)
        {
            Singleton<GUtility>.Me.CurPMode.AdditionalData = actEnergy.ToString();
            StopEnergyCoroutine();
            // The animation starts from the current visible value, so an interrupted animation
            // continues from where it stopped rather than jumping.
            energyCoroutine = StartCoroutine(EnergyCoroutine(visibleEnergy, actEnergy, animationDuration));
        }
    }

    void StopEnergyCoroutine()
    {
        if (energyCoroutine != null)
        {
            StopCoroutine(energyCoroutine);
            energyCoroutine = null;
        }
    }

    void SetVisibleEnergy(float energy)
    {
        visibleEnergy = energy;
        // Example: 50 of 100 gives progress 0.5, a fill height of 175 of 350, a colour halfway
        // between the two fill colours, and the label "50%".
        float progress = visibleEnergy / maxBatteryEnergy;
        tempSizeDelta.y = Mathf.Lerp(0, maxFillHeight, progress);
        fillImage.rectTransform.sizeDelta = tempSizeDelta;
        fillImage.color = Color.Lerp(minFillColor, maxFillColor, progress);
        batteryValue.text = (100 * progress).ToString("F0") + "%";
    }

    IEnumerator EnergyCoroutine(float energyFrom, float energyTo, float time)
    {
        for (float t = 0; t < 1; t += Time.deltaTime / time)
        {
            SetVisibleEnergy(Mathf.Lerp(energyFrom, energyTo, t));
            yield return new WaitForEndOfFrame();
        }
        // The loop ends with t below 1, so the exact target is set afterwards.
        SetVisibleEnergy(energyTo);
    }
    
    void MergeParticles(int combo, int tileValue, Vector3 position)
    {
        // Uses the same formula as the actual gain, so combo 2 shows "+25%".
        CustomParticlesHandler.instance.CreateEnergyGainParticle("+" + GetEnergyForCombo(combo).ToString("F0") + "%" , position, particleColor);
    }
}
