/*
 * Runs every tween from one persistent component: each public tween method takes a pooled element
 * of the matching kind, initialises it from the arguments (reading the component's current value
 * where only one end is given), and registers it under a new integer id. Registration applies the
 * first frame at once, and only elements not finished by then join the active list that Update
 * steps each frame. Elements that report completion are collected during the pass and removed
 * after it; removal clears their id and GameObject mappings, returns them to the pool and then
 * raises their end callback. RegisterID links an id to a GameObject, which enables end callbacks
 * and lets Stop(GameObject) end all of that object's tweens at once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using bTweenData;

/// <summary>
/// Only the first instance to wake becomes instance and builds the collections; the public methods
/// use those collections, so they must be called on that instance after its Awake.
/// </summary>
public class bTween : MonoBehaviour
{
    #region Fields

    /// <summary>
    /// Set by the first Awake and never cleared in this class; callers reach the runner through it.
    /// </summary>
    public static bTween instance;

    /// <summary>
    /// Hands out and takes back tween elements of each kind, plus the integer lists kept in
    /// objectToId and used as scratch by Stop.
    /// </summary>
    private bTweenPooling pool;

    /// <summary>
    /// Last id handed out; it is pre-incremented, so the first id is 1 and each registration gets a
    /// new one, including tweens that finished on their first frame.
    /// </summary>
    private int id;

    /// <summary>
    /// Picks the element's frame routine: None plays once, Forward restarts after each duration,
    /// PingPong reverses direction after each duration with no end, and SinglePingPong plays
    /// forward, then back once, then finishes.
    /// </summary>
    public enum eLoopType
    {
        None,
        Forward,
        PingPong,
        SinglePingPong
    }

    /// <summary>
    /// Tweens stepped each Update, in the order they were registered.
    /// </summary>
    private LinkedList<bTweenElement> elements;
    /// <summary>
    /// Scratch list filled during the Update pass and emptied after it, so nothing is removed from
    /// elements while that list is being walked.
    /// </summary>
    private LinkedList<bTweenElement> elementsCompleted;

    /// <summary>
    /// idToElement and elementToId hold the same pairs in both directions and are added to and
    /// removed from together; an id is in them exactly while its tween is active.
    /// </summary>
    private Dictionary<int, bTweenElement> idToElement;
    private Dictionary<bTweenElement, int> elementToId;

    /// <summary>
    /// Which active ids RegisterID linked to each GameObject, and the reverse; an object's key is
    /// dropped when its last linked id is unregistered.
    /// </summary>
    private Dictionary<GameObject, List<int>> objectToId;
    private Dictionary<int, GameObject> idToObject;

    /// <summary>
    /// Cursor shared by both loops in Update.
    /// </summary>
    private LinkedListNode<bTweenElement> actElement;

    #endregion Fields

    #region Unity lifecycle functions

    private void Awake()
    {
        // A second instance never builds its collections, so it removes itself rather than run
        // an Update that would throw on elements.Count.
        if (instance == null)
        {
            instance = this;

            // Keeps the runner and its active tweens alive across scene loads.
            DontDestroyOnLoad(gameObject);

            pool = new bTweenPooling();

            elements = new LinkedList<bTweenElement>();
            elementsCompleted = new LinkedList<bTweenElement>();

            idToElement = new Dictionary<int, bTweenElement>();
            elementToId = new Dictionary<bTweenElement, int>();

            objectToId = new Dictionary<GameObject, List<int>>();
            idToObject = new Dictionary<int, GameObject>();
        }
        else if (instance != this)
        {
            Destroy(this);
        }
    }

    /// <summary>
    /// Steps each active tween once, then in a second pass unregisters those that reported
    /// completion.
    /// </summary>
    private void Update()
    {
        if (elements.Count > 0)
        {
            actElement = elements.First;
            while (actElement != null)
            {
                // NextFrame returns true when the tween is done or its target is gone;
                // unregistering here would detach the node the cursor still needs for Next, so
                // completed elements are only collected.
                if (actElement.Value.NextFrame())
                    elementsCompleted.AddLast(actElement.Value);

                actElement = actElement.Next;
            }

            if (elementsCompleted.Count > 0)
            {
                actElement = elementsCompleted.First;
                while (actElement != null)
                {
                    int completedId;
                    // An end callback raised by an earlier removal in this loop may already have
                    // stopped this element through Stop, so it is unregistered only while its id
                    // is still mapped.
                    if (elementToId.TryGetValue(actElement.Value, out completedId))
                        UnregisterElement(actElement.Value, completedId);
                    actElement = actElement.Next;
                }

                elementsCompleted.Clear();
            }
        }
    }

    #endregion Unity lifecycle functions

    #region The real magic (Register, Unregister ~ Tween Lifecycle functions)

    /// <summary>
    /// Applies the first frame at once; if that already finishes the tween, the element is never
    /// tracked and the returned id matches nothing, so Stop on it returns false and RegisterID on
    /// it raises the end callback at once.
    /// </summary>
    private int RegisterElement(bTweenElement element)
    {
        if (element.FirstFrame())
            return ++id;

        // The ID is set before the element becomes a key in elementToId, because its hash code is
        // its ID; changing ID while it is a key would make it unfindable.
        element.ID = ++id;

        elementToId.Add(element, id);
        idToElement.Add(id, element);

        // Appended, so Update steps tweens in the order they were started.
        elements.AddLast(element);

        return id;
    }

    /// <summary>
    /// The indexer throws KeyNotFoundException for an unknown id; Stop checks the id before calling
    /// this.
    /// </summary>
    private void UnregisterElement(int id)
    {
        bTweenElement element = idToElement[id];
        UnregisterElement(element, id);
    }

    /// <summary>
    /// Tears a tween down in a set order: clear its animation, drop its GameObject link, remove
    /// both id maps and the active-list entry, detach the callbacks, return the element to the
    /// pool, and only then raise the end callback.
    /// </summary>
    private void UnregisterElement(bTweenElement element, int id)
    {
        element.ClearAnimation();

        GameObject go;
        // go stays null when RegisterID never linked this id, and then no end callback is raised.
        if (idToObject.TryGetValue(id, out go))
        {
            UnregisterIdFromObject(id);
            idToObject.Remove(id);
        }

        idToElement.Remove(id);
        elementToId.Remove(element);

        // LinkedList.Remove finds the element through Equals, which compares ids.
        elements.Remove(element);

        // The callback is copied to a local and both delegates are cleared before pool.Return, so
        // a reused element starts with no old subscribers and the callback may start new tweens,
        // even on this same pooled object, without being lost.
        var onAnimationEnd = element.OnAnimationEnd;

        element.OnAnimationEnd = null;
        element.OnSequenceEnd = null;

        pool.Return(element);

        if (onAnimationEnd != null)
        {
            // Unity's == treats a destroyed GameObject as null, so no callback is raised for an
            // object destroyed while its tween ran.
            if (go != null)
                onAnimationEnd(go);
        }
    }

    #endregion The real magic (Register, Unregister ~ Tween Lifecycle functions)

    #region Tween functions

    #region Color

    /// <summary>
    /// Every tween method returns the id from RegisterElement, to pass to Stop or RegisterID; this
    /// overload takes both ends explicitly.
    /// </summary>
    public int Color(SpriteRenderer spriteToColor, Color startColor, Color endColor,
		float duration, eLoopType loopType = eLoopType.None, Ease easeType = Ease.Linear, bool useUnscaledTime = true)
    {
        bTweenColor element = (bTweenColor)pool.Get(bTweenElement.eElementType.Color);
        element.Init(ref spriteToColor, ref startColor, ref endColor, ref duration, ref loopType, ref easeType, ref useUnscaledTime);
        return RegisterElement(element);
    }

	public int ColorTo(SpriteRenderer spriteToColor, Color endColor, float duration, eLoopType loopType = eLoopType.None, Ease easeType = Ease.Linear, bool useUnscaledTime = true)
	{
		bTweenColor element = (bTweenColor)pool.Get(bTweenElement.eElementType.Color);
		// The start is the color at call time, so the tween continues from whatever the renderer
		// shows now.
		Color startColor = spriteToColor.color;
		element.Init(ref spriteToColor, ref startColor, ref endColor, ref duration, ref loopType, ref easeType, ref useUnscaledTime);
		return RegisterElement(element);
	}

	public int ColorFrom(SpriteRenderer spriteToColor, Color startColor, float duration, 
		eLoopType loopType = eLoopType.None, Ease easeType = Ease.Linear, bool useUnscaledTime = true)
	{
		bTweenColor element = (bTweenColor)pool.Get(bTweenElement.eElementType.Color);
		// The end is read before the renderer is set to startColor, since that assignment
		// overwrites the value being read.
		Color endColor = spriteToColor.color;

		element.Init(ref spriteToColor, ref startColor, ref endColor, ref duration, ref loopType, ref easeType, ref useUnscaledTime);
		spriteToColor.color = startColor;

		return RegisterElement(element);
	}

	public int AlphaTo(SpriteRenderer spriteToColor, float endAlpha, float duration, 
		eLoopType loopType = eLoopType.None, Ease easeType = Ease.Linear, bool useUnscaledTime = true)
	{
		bTweenColor element = (bTweenColor)pool.Get(bTweenElement.eElementType.Color);
		Color startColor = spriteToColor.color;
		// Copies the current RGB and changes only alpha: a current (1, 0, 0, 1) with endAlpha 0
		// tweens to (1, 0, 0, 0).
		Color endColor = startColor;
		endColor.a = endAlpha; 

		element.Init(ref spriteToColor, ref startColor, ref endColor, ref duration, ref loopType, ref easeType, ref useUnscaledTime);
		return RegisterElement(element);
	}


    /// <summary>
    /// TextMesh overloads follow the same pattern as the SpriteRenderer ones.
    /// </summary>
    public int Color(TextMesh textMeshToColor, Color startColor, Color endColor,
		float duration, eLoopType loopType = eLoopType.None, Ease easeType = Ease.Linear, bool useUnscaledTime = true)
    {
        bTweenColor element = (bTweenColor)pool.Get(bTweenElement.eElementType.Color);
        element.Init(ref textMeshToColor, ref startColor, ref endColor, ref duration, ref loopType, ref easeType, ref useUnscaledTime);
        return RegisterElement(element);
    }

	public int ColorTo(TextMesh textMeshToColor, Color endColor, float duration, eLoopType loopType = eLoopType.None, Ease easeType = Ease.Linear, bool useUnscaledTime = true)
	{
		bTweenColor element = (bTweenColor)pool.Get(bTweenElement.eElementType.Color);
		Color startColor = textMeshToColor.color;
		element.Init(ref textMeshToColor, ref startColor, ref endColor, ref duration, ref loopType, ref easeType, ref useUnscaledTime);
		return RegisterElement(element);
	}

	public int ColorFrom(TextMesh textMeshToColor, Color startColor, float duration, 
		eLoopType loopType = eLoopType.None, Ease easeType = Ease.Linear, bool useUnscaledTime = true)
	{
		bTweenColor element = (bTweenColor)pool.Get(bTweenElement.eElementType.Color);
		// As with the SpriteRenderer ColorFrom, the end is captured before startColor overwrites
		// it.
		Color endColor = textMeshToColor.color;

		element.Init(ref textMeshToColor, ref startColor, ref endColor, ref duration, ref loopType, ref easeType, ref useUnscaledTime);
		textMeshToColor.color = startColor;

		return RegisterElement(element);
	}

	public int AlphaTo(TextMesh textMeshToColor, float endAlpha, float duration, 
		eLoopType loopType = eLoopType.None, Ease easeType = Ease.Linear, bool useUnscaledTime = true)
	{
		bTweenColor element = (bTweenColor)pool.Get(bTweenElement.eElementType.Color);
		Color startColor = textMeshToColor.color;
		Color endColor = startColor;
		endColor.a = endAlpha; 

		element.Init(ref textMeshToColor, ref startColor, ref endColor, ref duration, ref loopType, ref easeType, ref useUnscaledTime);
		return RegisterElement(element);
	}

	#region CanvasGroup alpha

	public int AlphaTo(CanvasGroup canvasGroup, float endAlpha, float duration, 
		eLoopType loopType = eLoopType.None, Ease easeType = Ease.Linear, bool useUnscaledTime = true)
	{
		// Only the end alpha is passed; the element reads the start from canvasGroup.alpha inside
		// Init.
		bTweenCanvasGroupAlpha element = (bTweenCanvasGroupAlpha)pool.Get(bTweenElement.eElementType.CanvasGroupAlpha);

		element.Init(ref canvasGroup, ref endAlpha, ref duration, ref loopType, ref easeType, ref useUnscaledTime);
		return RegisterElement(element);
	}

	#endregion CanvasGroup alpha

	#region UI Image

	/// <summary>
	/// Graphic overloads follow the same pattern, for UI components deriving from Graphic.
	/// </summary>
	public int Color(UnityEngine.UI.Graphic graphicToColor, Color startColor, Color endColor,
		float duration, eLoopType loopType = eLoopType.None, Ease easeType = Ease.Linear, bool useUnscaledTime = true)
	{
        bTweenColor element = (bTweenColor)pool.Get(bTweenElement.eElementType.Color);
        element.Init(ref graphicToColor, ref startColor, ref endColor, ref duration, ref loopType, ref easeType, ref useUnscaledTime);
		return RegisterElement(element);
	}

	public int ColorTo(UnityEngine.UI.Graphic graphicToColor, Color endColor, float duration, 
		eLoopType loopType = eLoopType.None, Ease easeType = Ease.Linear, bool useUnscaledTime = true)
	{
        bTweenColor element = (bTweenColor)pool.Get(bTweenElement.eElementType.Color);
		Color startColor = graphicToColor.color;
		element.Init(ref graphicToColor, ref startColor, ref endColor, ref duration, ref loopType, ref easeType, ref useUnscaledTime);
		return RegisterElement(element);
	}

	public int ColorFrom(UnityEngine.UI.Graphic graphicToColor, Color startColor, float duration, 
		eLoopType loopType = eLoopType.None, Ease easeType = Ease.Linear, bool useUnscaledTime = true)
	{
        bTweenColor element = (bTweenColor)pool.Get(bTweenElement.eElementType.Color);
		Color endColor = graphicToColor.color;

		element.Init(ref graphicToColor, ref startColor, ref endColor, ref duration, ref loopType, ref easeType, ref useUnscaledTime);
		graphicToColor.color = startColor;

		return RegisterElement(element);
	}


	public int Alpha(UnityEngine.UI.Graphic graphicToColor, float startAlpha, float endAlpha, float duration, 
		eLoopType loopType = eLoopType.None, Ease easeType = Ease.Linear, bool useUnscaledTime = true)
	{
        bTweenColor element = (bTweenColor)pool.Get(bTweenElement.eElementType.Color);
		// Both ends keep the current RGB and only the alphas come from the arguments: a current
		// (0, 0, 1, 0.3) with 0 and 1 tweens from (0, 0, 1, 0) to (0, 0, 1, 1).
		Color startColor = graphicToColor.color;
		Color endColor = startColor;
		startColor.a = startAlpha;
		endColor.a = endAlpha; 

		element.Init(ref graphicToColor, ref startColor, ref endColor, ref duration, ref loopType, ref easeType, ref useUnscaledTime);
		return RegisterElement(element);
	}

	public int AlphaTo(UnityEngine.UI.Graphic graphicToColor, float endAlpha, float duration, 
		eLoopType loopType = eLoopType.None, Ease easeType = Ease.Linear, bool useUnscaledTime = true)
	{
        bTweenColor element = (bTweenColor)pool.Get(bTweenElement.eElementType.Color);
		Color startColor = graphicToColor.color;
		Color endColor = startColor;
		endColor.a = endAlpha; 

		element.Init(ref graphicToColor, ref startColor, ref endColor, ref duration, ref loopType, ref easeType, ref useUnscaledTime);
		return RegisterElement(element);
	}

	#endregion UI Image

	#endregion Color

	#region Scale

	/// <summary>
	/// Scale values are the transform's localScale.
	/// </summary>
	public int Scale(Transform componentToScale, Vector3 startScale, Vector3 endScale, float duration,
        eLoopType loopType = eLoopType.None, Ease easeType = Ease.Linear, bool useUnscaledTime = true)
    {
        bTweenScale element = (bTweenScale)pool.Get(bTweenElement.eElementType.Scale);
        element.Init(ref componentToScale, ref startScale, ref endScale, ref duration, ref loopType, ref easeType, ref useUnscaledTime);
        return RegisterElement(element);
    }

	public int ScaleTo(Transform componentToScale, Vector3 endScale, float duration,
		eLoopType loopType = eLoopType.None, Ease easeType = Ease.Linear, bool useUnscaledTime = true)
	{
		bTweenScale element = (bTweenScale)pool.Get(bTweenElement.eElementType.Scale);
		Vector3 startScale = componentToScale.localScale;
		element.Init(ref componentToScale, ref startScale, ref endScale, ref duration, ref loopType, ref easeType, ref useUnscaledTime);
		return RegisterElement(element);
	}

	public int ScaleFrom(Transform componentToScale, Vector3 startScale, float duration,
		eLoopType loopType = eLoopType.None, Ease easeType = Ease.Linear, bool useUnscaledTime = true)
	{
		bTweenScale element = (bTweenScale)pool.Get(bTweenElement.eElementType.Scale);
		// The end is the current localScale, read before startScale replaces it.
		Vector3 endScale = componentToScale.localScale;

		element.Init(ref componentToScale, ref startScale, ref endScale, ref duration, ref loopType, ref easeType, ref useUnscaledTime);
		componentToScale.localScale = startScale;

		return RegisterElement(element);
	}

	#endregion Scale

	#region Move

	/// <summary>
	/// Unlike the Vector3 overload, no position is read here; the target Transform goes to the
	/// element's own Init overload.
	/// </summary>
	public int MoveTo(Transform componentToMove, Transform target, float duration, bool useLocalPosition = true,
		eLoopType loopType = eLoopType.None, Ease easeType = Ease.Linear, bool useUnscaledTime = true)
	{
		bTweenMove element = (bTweenMove)pool.Get(bTweenElement.eElementType.Move);
		element.Init(ref componentToMove, ref target, ref duration, ref useLocalPosition, ref loopType, ref easeType, ref useUnscaledTime);
		return RegisterElement(element);
	}

	public int MoveTo(Transform componentToMove, Vector3 endPosition, float duration, bool useLocalPosition = true,
		eLoopType loopType = eLoopType.None, Ease easeType = Ease.Linear, bool useUnscaledTime = true)
	{
		bTweenMove element = (bTweenMove)pool.Get(bTweenElement.eElementType.Move);
		// useLocalPosition picks the space the start is read in: localPosition or world position.
		Vector3 startPosition = useLocalPosition ? componentToMove.localPosition : componentToMove.position;

		element.Init(ref componentToMove, ref startPosition, ref endPosition, ref duration, ref useLocalPosition, ref loopType, ref easeType, ref useUnscaledTime);
		return RegisterElement(element);
	}

    public int MoveFrom(Transform componentToMove, Vector3 startPosition, float duration, bool useLocalPosition = true,
		eLoopType loopType = eLoopType.None, Ease easeType = Ease.Linear, bool useUnscaledTime = true)
	{
		bTweenMove element = (bTweenMove)pool.Get(bTweenElement.eElementType.Move);
		// The end is the current position in the space chosen by useLocalPosition.
		Vector3 endPosition = useLocalPosition ? componentToMove.localPosition : componentToMove.position;

		element.Init(ref componentToMove, ref startPosition, ref endPosition, ref duration, ref useLocalPosition, ref loopType, ref easeType, ref useUnscaledTime);
		componentToMove.localPosition = startPosition;

		return RegisterElement(element);
	}

	public int Move(Transform componentToMove, Vector3 startPosition, Vector3 endPosition, float duration, bool useLocalPosition = true,
        eLoopType loopType = eLoopType.None, Ease easeType = Ease.Linear, bool useUnscaledTime = true)
    {
        bTweenMove element = (bTweenMove)pool.Get(bTweenElement.eElementType.Move);
        element.Init(ref componentToMove, ref startPosition, ref endPosition, ref duration, ref useLocalPosition, ref loopType, ref easeType, ref useUnscaledTime);
        componentToMove.localPosition = startPosition;
        return RegisterElement(element);
    }

    #endregion Move

    #region Rotate

    public int Rotate(Transform componentToRotate, Vector3 startRotation, Vector3 endRotation, float duration, bool useLocalRotation = true,
        eLoopType loopType = eLoopType.None, Ease easeType = Ease.Linear, bool useUnscaledTime = true)
    {
        bTweenRotate element = (bTweenRotate)pool.Get(bTweenElement.eElementType.Rotate);
        element.Init(ref componentToRotate, ref startRotation, ref endRotation, ref duration, ref useLocalRotation, ref loopType, ref easeType, ref useUnscaledTime);
        return RegisterElement(element);
    }

    #endregion Rotate

    #region UI

    public int SizeDelta(RectTransform componentToResize, Vector2 startDeltaSize, Vector2 endDeltaSize, float duration,
        eLoopType loopType = eLoopType.None, Ease easeType = Ease.Linear, bool useUnscaledTime = true)
    {
        bTweenSizeDelta element = (bTweenSizeDelta)pool.Get(bTweenElement.eElementType.SizeDelta);
        element.Init(ref componentToResize, ref startDeltaSize, ref endDeltaSize, ref duration, ref loopType, ref easeType, ref useUnscaledTime);
        return RegisterElement(element);
    }

    public int LetterSpacing(UnityEngine.UI.LetterSpacing componentLetterSpacing, float startSpacing, float endSpacing, float duration,
        eLoopType loopType = eLoopType.None, Ease easeType = Ease.Linear, bool useUnscaledTime = true)
    {
        bTweenLetterSpacing element = (bTweenLetterSpacing)pool.Get(bTweenElement.eElementType.LetterSpacing);
        element.Init(ref componentLetterSpacing, ref startSpacing, ref endSpacing, ref duration, ref loopType, ref easeType, ref useUnscaledTime);
        return RegisterElement(element);
    }

    #endregion UI

    #endregion Tween functions

    #region bTween interface

    /// <summary>
    /// Returns false for an id that is not active, such as one already stopped or one whose tween
    /// finished on its first frame; stopping raises any end callback linked by RegisterID, just as
    /// completion does.
    /// </summary>
    public bool Stop(int id)
    {
        if (idToElement.ContainsKey(id))
        {
            UnregisterElement(id);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns true when the object has any linked ids, otherwise false.
    /// </summary>
    public bool Stop(GameObject obj)
    {
        if (objectToId.ContainsKey(obj))
        {
            // The ids are copied into a pooled scratch list because each UnregisterElement removes
            // its id from objectToId[obj] and, for the last id, returns that very list to the
            // pool.
            List<int> ids = pool.GetEmptyIntList();
            ids.AddRange(objectToId[obj]);
            for (int i = 0; i < ids.Count; i++)
            {
                // An end callback raised while stopping an earlier id may already have stopped a
                // later one.
                if (idToElement.ContainsKey(ids[i]))
                {
                    UnregisterElement(ids[i]);
                }
            }
            ids.Clear();
            pool.ReturnEmptyIntList(ids);

            return true;
        }

        return false;
    }

    #endregion bTween interface

    #region Helper functions

    /// <summary>
    /// Links an active id to obj so Stop(obj) covers it, and subscribes the per-loop callback; each
    /// id can be linked only once, since idToObject.Add throws ArgumentException on a repeat.
    /// </summary>
    public void RegisterID(GameObject obj, int id, Action<float> OnSequenceEnd)
    {
        // A tween that ended on its first frame is not tracked: its sequence has ended now.
        if (!idToElement.ContainsKey(id))
        {
            if (OnSequenceEnd != null)
                OnSequenceEnd(1f);
            return;
        }

        List<int> intList;
        // The object's existing list is reused, so one GameObject can carry many tween ids.
        if (objectToId.ContainsKey(obj))
            intList = objectToId[obj];
        else
            intList = pool.GetEmptyIntList();

        intList.Add(id);
        if (objectToId.ContainsKey(obj))
            objectToId[obj] = intList;
        else
            objectToId.Add(obj, intList);

        idToObject.Add(id, obj);

        // OnSequenceEnd is raised with the current eased t at each loop boundary; with no loop it
        // is raised once, on the finishing frame.
        if (OnSequenceEnd != null)
            idToElement[id].OnSequenceEnd += OnSequenceEnd;
    }

    /// <summary>
    /// Links the id in the same way, but the callback receives obj when the tween completes or is
    /// stopped, and only while obj still exists.
    /// </summary>
    public void RegisterID(GameObject obj, int id, Action<GameObject> OnAnimationEnd = null)
    {
        // A tween that ended on its first frame is not tracked: its animation has ended now.
        if (!idToElement.ContainsKey(id))
        {
            if (OnAnimationEnd != null)
                OnAnimationEnd(obj);
            return;
        }

        List<int> intList;
        if (objectToId.ContainsKey(obj))
            intList = objectToId[obj];
        else
            intList = pool.GetEmptyIntList();

        intList.Add(id);
        if (objectToId.ContainsKey(obj))
            objectToId[obj] = intList;
        else
            objectToId.Add(obj, intList);

        idToObject.Add(id, obj);

        if (OnAnimationEnd != null)
            idToElement[id].OnAnimationEnd += OnAnimationEnd;
    }

    /// <summary>
    /// Requires id to be in idToObject; UnregisterElement removes that entry right after this call.
    /// </summary>
    private void UnregisterIdFromObject(int id)
    {
        GameObject obj = idToObject[id];
        List<int> ids = objectToId[obj];

        // While other ids remain only this one is removed; with the last one, the list is emptied
        // and pooled and the object's key is removed, so an object with no active tweens leaves
        // objectToId.
        if (ids.Count > 1)
            ids.Remove(id);
        else
        {
            ids.Clear();
            objectToId.Remove(obj);
            pool.ReturnEmptyIntList(ids);
        }
    }

    #endregion Helper functions
}
