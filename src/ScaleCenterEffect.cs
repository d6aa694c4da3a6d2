/*
 * Scales a UI element by its distance from the centre element reported by a ScrollRectSnap, so
 * items shrink as they move away from the centre. Initialize finds the snap (a parent one wins
 * over the argument), records the starting scale and layout width, and subscribes OnCenterEffect
 * to the snap's updateElement. Each update recomputes the distance and applies the scale, and
 * optionally the width. Reset and OnDestroy unsubscribe, and Reset also restores the recorded
 * scale and width.
 */
using Valtanix;
using UnityEngine;
using UnityEngine.UI;

public class ScaleCenterEffect : MonoBehaviour
{
    public LayoutElement layoutElement;

    private RectTransform _rectTransform;
    private Transform _transform;
    private ScrollRectSnap _snap;
    private float _width;
    private Vector3 _scale;

    public float minScaleValue = 0.7f;
    public float maxScaleValue = 1.0f;

    public bool useLayout = true;

    public float minScaleDistance = 100.0f;

    public float maxScaleDistance = 350.0f;

    /// <summary>
    /// Holds the last measured distance; the first call from Initialize passes null, so it
    /// evaluates this large starting value.
    /// </summary>
    private float distance = 10000000.0f;

    protected virtual void Awake()
    {
        Initialize();
    }

    public void Initialize(ScrollRectSnap scrollRectSnap = null)
    {
        _rectTransform = GetComponent<RectTransform>();
        _transform = GetComponent<Transform>();

        // The recorded minWidth is the base that later scales multiply, so it must be read before
        // any effect changes it.
        if (layoutElement != null)
            _width = layoutElement.minWidth;
        _scale = transform.localScale;

        _snap = GetComponentInParent<ScrollRectSnap>();
        if (_snap == null && scrollRectSnap != null)
            _snap = scrollRectSnap;
        // The initial call with null applies a scale before the snap reports any centre.
        if (_snap != null) {
            _snap.updateElement += OnCenterEffect;
            OnCenterEffect(null);
        }
    }

    public void Reset()
    {
        if (_snap != null)
            _snap.updateElement -= OnCenterEffect;

        _snap = null;

        transform.localScale = _scale;

        if (layoutElement != null) {
            layoutElement.minWidth = _width;
            layoutElement.preferredWidth = _width;
        }
    }

    protected virtual void OnDestroy()
    {
        if (_snap != null)
            _snap.updateElement -= OnCenterEffect;
    }

    public virtual void OnCenterEffect(RectTransform center)
    {
        if (_rectTransform != null) {
            // Offset is element plus parent position, minus centre position, minus half the
            // element size. For example, element (200,0), parent (-50,0), centre (0,0) and size
            // (100,100) give (100,-50), about 111.8.
            if (center != null)
                distance = ((_rectTransform.anchoredPosition + ((RectTransform)_rectTransform.parent).anchoredPosition) -
                            center.anchoredPosition - _rectTransform.sizeDelta / 2).magnitude;
            // Maps the distance between maxScaleDistance and minScaleDistance onto a scale between
            // maxScaleValue and minScaleValue.
            var newScale = Utils.TransformedLerp(maxScaleDistance, minScaleDistance, maxScaleValue, minScaleValue,
                                                 distance);

            _transform.localScale = Vector3.one * newScale;
            if (layoutElement != null)
                if (useLayout) {
                    layoutElement.minWidth = newScale * _width;
                    layoutElement.preferredWidth = newScale * _width;
                }
        }
    }
}
