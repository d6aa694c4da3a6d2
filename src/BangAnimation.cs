/*
 * Flashes a tint whenever a tile bonus fires. The alpha rises to bangAlpha over bangAlphaTime,
 * then fades back to idleAlpha over idleAlphaTime once a realtime delay of the same length has
 * passed. A game restart snaps the alpha straight back to idle.
 */
using UnityEngine;

public class BangAnimation : MonoBehaviour
{
    public TintHandler tintHandler;
    public float idleAlpha = 0.2f;
    public float bangAlpha = 1;
    public float bangAlphaTime = 0.1f;
    public float idleAlphaTime = 12;
    
    void OnEnable()
    {
        // Sets the idle alpha before subscribing so the tint never starts at a flash value.
        OnGameRestart();
        BoardBehaviour.OnTileBonus += StartAnim;
        GUtility.OnGameRestart += OnGameRestart;
    }

    void OnDisable()
    {
        BoardBehaviour.OnTileBonus -= StartAnim;
        GUtility.OnGameRestart -= OnGameRestart;
    }

    void StartAnim(BonusSetting.eBonusEffect effect, TileBehaviour tile)
    {
        tintHandler.AlphaTo(bangAlpha, bangAlphaTime);
        // The fade-back is scheduled in real time, so it is not affected by the game's time scale.
        Valtanix.Utils.InvokeAfterRealtime(HidenAnim, bangAlphaTime);
    }

    void HidenAnim()
    {
        tintHandler.AlphaTo(idleAlpha, idleAlphaTime);
    }

    void OnGameRestart()
    {
        tintHandler.SetAlpha(idleAlpha);
    }
}
