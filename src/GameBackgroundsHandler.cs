/*
 * Switches the gameplay backdrop between configured background objects and, in multiplayer,
 * flashes a timed speed-line (ASL) effect on tile merges and tile bonuses. A single static
 * instance subscribes to game-over and board events in Start and unsubscribes in OnDestroy.
 * SetBackgroundType is the central path. It shows the shared canvas and background camera through
 * a semaphore, activates the matching background, sets the background camera depth and the
 * gameplay camera clear flags, and for ASL schedules a fade-out coroutine. Hiding releases the
 * semaphore; once the semaphore reports unlocked, the base elements are turned off and the
 * gameplay camera is restored.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Valtanix;
using Valtanix.Effects;

public class GameBackgroundsHandler : MonoBehaviour
{
	/// <summary>
	/// Per-type settings: which object to show, which depth key the background camera takes, which
	/// clear flags the gameplay camera gets, and whether the solid image is shown behind it.
	/// </summary>
	[System.Serializable] public struct BackgroundParameters
	{
		public BackgroundType type;
		public GameObject backgrougGO;
		public DepthType bgCamDepth;
		public CameraClearFlags gpCamFlag;
		public bool background; //setting a image as a background for camera
	}
	/// <summary>
	/// Maps each depth level to the Camera.depth value used for the background camera.
	/// </summary>
	[System.Serializable] public class DepthDictionary: SerializableDictionaries.EnumDictionary<DepthType, float>{}

	public DepthDictionary depthDictionary;

	public enum BackgroundType { Decay, Default, ASL }
	public enum DepthType { UnderAll, AboveGameplay, AboveAll }
	public List<BackgroundParameters> backgroundsParameters;

	public static GameBackgroundsHandler instance;

	public GameObject canvas;
	public GameObject camera; 
	public SpriteRenderer aslPaternSprite;
	public SpriteRenderer aslGradientSprite;
	public UnityEngine.UI.Image camBackground;
	private Material aslineMat;
	public GameObject aslGradient;

	private Camera gpCamera;
	/// <summary>
	/// Fetched from the board on first access and cached; it stays null while no board exists, so
	/// every caller checks it.
	/// </summary>
	public Camera GPCamera
	{
		get
		{
			if (gpCamera == null && BoardBehaviour.Me != null)
			{
				gpCamera = BoardBehaviour.Me.GPCam;
			}
			return gpCamera;
		}
	}
	private Camera bgCamera;
	/// <summary>
	/// Shared show/hide counter for overlapping background requests; the base elements go off only
	/// when it reports unlocked.
	/// </summary>
	private Semaphore semaphore = new Semaphore();
	/// <summary>
	/// Set while a speed-line fade-out coroutine holds a show on the semaphore that it has not yet
	/// released.
	/// </summary>
	private bool aslFadeOutPending;

	public float tilesAnimThreshold = 2f;

	void Awake()
	{
		instance = this;
		bgCamera = camera.GetComponent<Camera>();
		aslineMat = aslGradient.GetComponent<SpriteRenderer>().sharedMaterial;
	}

	void Start()
	{
		GameOverSubState.SetGameOverBackgroundState += SetGameOverBackgroundState;
		BoardBehaviour.OnTilesMerge += OnTilesMerge;
		BoardBehaviour.OnTileBonus += OnTileBonus;
    }

	void OnDestroy()
	{
		GameOverSubState.SetGameOverBackgroundState -= SetGameOverBackgroundState;
		BoardBehaviour.OnTilesMerge -= OnTilesMerge;
		BoardBehaviour.OnTileBonus -= OnTileBonus;
	}

	/// <summary>
	/// Picks a horizontal texture offset for the speed-line material. The type wraps modulo 7, so 9
	/// becomes 2 and yields 0.404. A negative type keeps a negative remainder, matches no case and
	/// yields zero.
	/// </summary>
	private Vector2 GetASLMaterialOffset(int type)
	{
		type %= 7;
		Vector2 offSet = Vector2.zero;
		switch (type)
		{
			case 0:
				offSet.x = 0.0f;
				break;
			case 1:
				offSet.x = 0.09f;
				break;
			case 2:
				offSet.x = 0.404f;
				break;
			case 3:
				offSet.x = 0.494f;
				break;
			case 4:
				offSet.x = 0.809f;
				break;
			case 5:
				offSet.x = 0.898f;
				break;
			case 6:
				offSet.x = 1f;
				break;
		}
		return offSet;
	}

	private void ChangeASLColor(int type, Material aslMat)
	{
		aslMat.mainTextureOffset = GetASLMaterialOffset(type);
	}

	/// <summary>
	/// Runs only in multiplayer and only when the merge value reaches tilesAnimThreshold (2 by
	/// default). Value 2 gives a 2 s effect with offset type 0, 3 gives 3 s with type 2, 4 gives 4
	/// s with type 1, and anything larger gives 4 s with type 3.
	/// </summary>
	private void OnTilesMerge(int value)
	{
		if (GUtility.Me.gameMode == GameModes.Multiplayer)
		{
			if (value >= tilesAnimThreshold)
			{
				float aslDuration = 0f;
				if(value == 2)
				{
					aslDuration = 2f;
					ChangeASLColor(0, aslineMat);
				}
				else if(value == 3)
				{
					aslDuration = 3f;
					ChangeASLColor(2, aslineMat);
				}
				else
				{
					aslDuration = 4f;
					if (value == 4)
					{
						ChangeASLColor(1, aslineMat);
					}
					else
					{
						ChangeASLColor(3, aslineMat);
					}
				}
				
				// The last argument is 2 divided by the duration: 1 for a 2 s effect, 0.5 for a 4
				// s one.
				SoundsManager.Ins.PlayGameSound(GUtility.Me.gameMode, SoundsManager.GameSoundsTypes.ComboASL, 2f / aslDuration);
				SetBackgroundType(BackgroundType.ASL, aslDuration);
			}
		}
	}

	private void OnTileBonus(BonusSetting.eBonusEffect bonusEffect, TileBehaviour tileBehaviour)
	{
		if (GUtility.Me.gameMode == GameModes.Multiplayer)
		{
			SoundsManager.Ins.PlayGameSound(GUtility.Me.gameMode, SoundsManager.GameSoundsTypes.BonusASL);
			ChangeASLColor(6, aslineMat);
			SetBackgroundType(BackgroundType.ASL, 3f);
		}
	}

	private void SetBaseElementsState(bool state)
	{
		canvas.SetActive(state);
		camera.SetActive(state);
	}

	/// <summary>
	/// Every show raises the semaphore; the base canvas and camera are switched on when it reports
	/// locked.
	/// </summary>
	void ShowAnyBackground()
	{
		semaphore.Raise();
		if (semaphore.IsLocked)
		{
			SetBaseElementsState(true);
		}
	}

	void ChangeBackgroundState(bool state)
	{
		if (state)
		{
			ShowAnyBackground();
		}
		else
		{
			HideAnyBackground();
		}
	}

	/// <summary>
	/// Releases at most one raise per call; everything is switched off and the gameplay camera
	/// reset only once the semaphore reports unlocked.
	/// </summary>
	private void HideAnyBackground()
	{
		if (semaphore.IsLocked)
		{
			semaphore.Release();

		}
		if (semaphore.IsUnlocked)
		{
			SetBaseElementsState (false);
			ResetGPCamera();
		}
	}

	public void SetGameOverBackgroundState(bool state)
	{
		if (state)
		{
			SetBackgroundType(BackgroundType.Default);
		}
		else
		{
			DeactiveAllBackgrounds();
			HideAnyBackground();
		}
	}

	public void SetFogBackgroundState(bool state)
	{
		if (state)
		{
			SetBackgroundType(BackgroundType.Decay);
		}
		else
		{
			DeactiveAllBackgrounds();
			HideAnyBackground();
		}
	}

	public void SetBackgroundType(BackgroundType bgType, float duration = 0f)
	{
		// Raising first keeps the base elements active while the other backgrounds are switched
		// off below.
		ChangeBackgroundState(true);
		DeactiveAllBackgrounds();
		// Stops a pending fade-out from an earlier ASL effect so it cannot hide the new background
		// part-way through; the show it would have released is released here.
		if (aslFadeOutPending)
		{
			aslFadeOutPending = false;
			semaphore.Release();
		}
		// This also stops a running fade-out coroutine, which is why its pending release is done
		// just above; otherwise the semaphore would keep that coroutine's raise forever.
		StopAllCoroutines();
		BackgroundParameters backgroundPar = GetBackground(bgType);
		backgroundPar.backgrougGO.SetActive(true);
		// The depth comes from the dictionary through the entry's depth key.
		bgCamera.depth = depthDictionary[backgroundPar.bgCamDepth];
		if (backgroundPar.background)
		{
			camBackground.gameObject.SetActive(true);
			camBackground.color = GUtility.Me.CurEMode.BGColor;
		}
		else
		{
			camBackground.gameObject.SetActive(false);
		}
		if (GPCamera != null)
		{
			GPCamera.clearFlags = backgroundPar.gpCamFlag;
		}

		// Speed lines fade in over 0.3 s, and a coroutine fades them out after the duration; the
		// pending flag marks that this coroutine owes one semaphore release.
		if (backgroundPar.type == BackgroundType.ASL)
		{
			GameObject curBackgroundGO = backgroundPar.backgrougGO;
			bTween.instance.AlphaTo(aslPaternSprite, 1f, 0.3f, bTween.eLoopType.None, Ease.Linear, true);
			bTween.instance.AlphaTo(aslGradientSprite, 1f, 0.3f, bTween.eLoopType.None, Ease.Linear, true);
			aslFadeOutPending = true;
			StartCoroutine(DisableAnimSpeedLine(curBackgroundGO, duration));
		}
	}

	/// <summary>
	/// Waits the full duration, fades both sprites out over 0.3 s, and waits the same 0.3 s so the
	/// fade completes before the object is deactivated. The flag is cleared before
	/// HideAnyBackground so that the release happens exactly once, here rather than in
	/// SetBackgroundType.
	/// </summary>
	private IEnumerator DisableAnimSpeedLine(GameObject backgroundGO, float duration = 0f)
	{
		yield return new WaitForSeconds(duration);
		bTween.instance.AlphaTo(aslPaternSprite, 0f, 0.3f, bTween.eLoopType.None, Ease.Linear, true);
		bTween.instance.AlphaTo(aslGradientSprite, 0f, 0.3f, bTween.eLoopType.None, Ease.Linear, true);
		yield return new WaitForSeconds(0.3f);
		backgroundGO.SetActive(false);
		camBackground.gameObject.SetActive(false);
		ResetGPCamera();
		aslFadeOutPending = false;
		HideAnyBackground();
	}
	
	/// <summary>
	/// Restores Skybox clear flags and puts the background camera back at the AboveGameplay depth.
	/// </summary>
	private void ResetGPCamera()
	{
		if (GPCamera != null)
		{
			GPCamera.clearFlags = CameraClearFlags.Skybox;
		}
		SetCameraDepth(DepthType.AboveGameplay);
	}

	private void DeactiveAllBackgrounds()
	{
		foreach (var curBackgroundParam in backgroundsParameters)
		{
			curBackgroundParam.backgrougGO.SetActive(false);
		}
	}

	/// <summary>
	/// Returns the first entry with the matching type, or a default-valued struct when none
	/// matches.
	/// </summary>
	private BackgroundParameters GetBackground(BackgroundType bgType)
	{
		foreach (var curBackgroundParam in backgroundsParameters)
		{
			if (bgType == curBackgroundParam.type)
			{
				return curBackgroundParam;
			}
		}
		return new BackgroundParameters();
	}

	public void SetCameraDepth(DepthType depth)
	{
		bgCamera.depth = depthDictionary[depth];
	}

	/// <summary>
	/// Pressing Z plays a 3 s speed-line effect with a random offset type from 0 to 6, in any game
	/// mode.
	/// </summary>
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Z))
		{
			ChangeASLColor(Random.Range(0, 7), aslineMat);
			SetBackgroundType(BackgroundType.ASL, 3f);
		}
	}
}
