/*
 * Drives one countdown widget showing the time either to server close or to the next brawl, chosen
 * by type. While enabled, it listens to BrawlsTimersHandler.OnTimeLeftUpdate, and on each tick it
 * formats the text, switches between Normal and Critical colors around criticalTime, and maps the
 * remaining seconds onto a clock shader fill, an arrow rotation and radially filled images. In the
 * Critical state a coroutine shakes the widget around its base position, harder as time runs out.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Valtanix.UI;

public class BrawlsTimer : MonoBehaviour
{
    public enum eBrawlsTimerState { Normal, Critical }
    public enum eBrawlsTimerType { ToServerClose, ToNextBrawl }

    Coroutine shakingCoroutine;
    eBrawlsTimerState state;

    Quaternion arrowRotation;
    Vector3 basePosition;

    Material clockMaterial;

    /// <summary>
    /// Shader property IDs, cached in Awake and only when clockImage is set.
    /// </summary>
    int _Progress, _FilledColor, _EmptyColor;

    public eBrawlsTimerType type;
    public Label timeLeftText;
    public Label titleText;
    public Image clockImage;
    public Image arrowImage;
    public Image[] imagesToColor;
    public Image[] imagesRadialFilled;
    public Transform arrowTransform;
    public float criticalTime;
    public float period;
    public float shakeAmount;
    public bool colorText;
    public bool colorArrow;
    public bool stopIfExceeded;
    public Color normalColor;
    public Color criticalColor;
    public Color emptyColor = Color.white;
    public bool timeLeftDigitFormat;

    private string[] stringParams = new string[1];

    void Awake()
    {
        if (clockImage != null)
        {
            // Copies the material so that property changes affect only this widget's clock, not
            // others sharing the same material.
            clockMaterial = new Material(clockImage.material);
            clockImage.material = clockMaterial;
            clockImage.SetMaterialDirty();

            _Progress = Shader.PropertyToID("_Progress");
            _FilledColor = Shader.PropertyToID("_FilledColor");
            _EmptyColor = Shader.PropertyToID("_EmptyColor");
        }
    }

    void OnEnable()
    {
        // Captures the base position and resets colors before subscribing, then updates at once so
        // the widget isn't stale until the next tick.
        Reset();
        BrawlsTimersHandler.OnTimeLeftUpdate += OnTimeLeftUpdate;
        OnTimeLeftUpdate();
    }

    void OnDisable()
    {
        // Restores the position in case shaking had moved it.
        transform.localPosition = basePosition;
        BrawlsTimersHandler.OnTimeLeftUpdate -= OnTimeLeftUpdate;
    }

    void Reset()
    {
        basePosition = transform.localPosition;
        SetNormal();

        if (clockMaterial != null)
        {
            clockMaterial.SetColor(_EmptyColor, emptyColor);
        }
    }

    int GetTimeLeft()
    {
        switch (type)
        {
            case eBrawlsTimerType.ToNextBrawl:
                return BrawlsTimersHandler.timeToNextBrawl;
            case eBrawlsTimerType.ToServerClose:
                return BrawlsTimersHandler.timeToCloseServer;
            default:
                return 0;
        }
    }

    void OnTimeLeftUpdate()
    {
        float timeLeft = GetTimeLeft();

        // Without a title, the text comes either in digit format or through the "TimeLeft"
        // localized string; with a title, it is the plain formatted time.
        if (titleText == null)
        {
            if (timeLeftDigitFormat)
            {
                timeLeftText.text = BrawlsTimersHandler.GetDigitFormattedTime((int)timeLeft);
            }
            else
            {
                stringParams[0] = BrawlsTimersHandler.GetFormattedTime((int)timeLeft);
                timeLeftText.SetText("TimeLeft", stringParams);
            }
        }
        else
        {
            timeLeftText.text = BrawlsTimersHandler.GetFormattedTime((int)timeLeft);
        }

        // Equality keeps the current state. Example with criticalTime 60: 59 turns critical, 60
        // stays critical, and 61 returns to normal.
        switch (state)
        {
            case eBrawlsTimerState.Normal:
                if (timeLeft < criticalTime)
                {
                    SetCritical();
                }
                SetProgress(timeLeft);
                break;
            case eBrawlsTimerState.Critical:

                if (timeLeft > criticalTime)
                {
                    SetNormal();
                }

                SetProgress(timeLeft);
                break;
        }
    }

    void SetColor(Color c)
    {
        // Digit-format text keeps its own color.
        if (colorText && !timeLeftDigitFormat)
        {
            timeLeftText.color = c;
        }

        if (colorArrow)
        {
            arrowImage.color = c;
        }

        if (titleText != null)
        {
            titleText.color = c;
        }

        if (clockMaterial != null)
        {
            clockMaterial.SetColor(_FilledColor, c);
        }

        for (int i = 0; i < imagesToColor.Length; i++)
        {
            imagesToColor[i].color = c;
        }
    }

    void SetCritical()
    {
        SetColor(criticalColor);
        state = eBrawlsTimerState.Critical;

        if (shakeAmount > 0)
        {
            // Restarts the shake so that two coroutines never run at once.
            if (shakingCoroutine != null)
            {
                StopCoroutine(shakingCoroutine);
            }
            shakingCoroutine = StartCoroutine(ShakeEffect());
        }
    }

    void SetNormal()
    {
        SetColor(normalColor);
        state = eBrawlsTimerState.Normal;

        if (shakingCoroutine != null)
        {
            StopCoroutine(shakingCoroutine);
        }
    }

    void SetProgress(float value)
    {
        float progress = 0;

        // Exactly one period would give 0 through the modulo, so it is pinned to 1, which leaves
        // the inverted progress at 0.
        if (value == period)
        {
            // Prevent early end animation trigger
            progress = 1;
        }
        else
        {
            // Wraps modulo the period unless stopIfExceeded is set. Example with period 3600: 900
            // gives 0.25; 5400 gives 0.5, or 0 when stopIfExceeded is set.
            progress = !stopIfExceeded || value < period ? (value % period) / period : 0;
        }

        // filled image from 0 to 100% -> progress from 100% to 0, so we invert this value
        progress = Mathf.Clamp(1 - progress, 0, 1);

        if (clockMaterial != null)
        {
            clockMaterial.SetFloat(_Progress, progress);
        }

        if (arrowTransform != null)
        {
            // Progress 0 places the arrow at 270 degrees and progress 1 at -90, so it sweeps one
            // full turn over the period.
            arrowRotation = Quaternion.Euler(0, 0, Mathf.Lerp(360, 0, progress) - 90);
            arrowTransform.localRotation = arrowRotation;
        }

        for (int i = 0; i < imagesRadialFilled.Length; i++)
        {
            // fillAmount ends up as the uninverted fraction, for example 0.25 when 900 of 3600
            // seconds remain.
            imagesRadialFilled[i].fillAmount = 1 - progress;  // Inverted here too
        }
    }

    IEnumerator ShakeEffect()
    {
        while (state == eBrawlsTimerState.Critical)
        {
            // Example with criticalTime 60 and 30 seconds left: half of shakeAmount; at 0 seconds,
            // the full amount.
            float shake = shakeAmount * (1 - (GetTimeLeft() / criticalTime));
            transform.localPosition = basePosition + Random.insideUnitSphere * shake;
            // The loop ends once SetNormal leaves the Critical state.
            yield return new WaitForEndOfFrame();
        }
    }
}
