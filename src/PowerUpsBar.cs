/*
 * Builds a strip of power-up buttons at Start. It picks prefabs by game mode and bar direction,
 * resizes the background to fit them, and instantiates them in a row from a right-middle anchor,
 * stepping left or right. In multiplayer the bar deactivates itself instead.
 */
using ElriLio2;
using UnityEngine;
using UnityEngine.UI;

public class PowerUpsBar : BarTemplate
{
	public enum BarDirection
	{
		/// <summary>
		/// The values serve as the sign of the x step, so they must stay -1 and 1.
		/// </summary>
		FromRightToLeft = -1,
		FromLeftToRight = 1
	}

	public PowerUpsBar.BarDirection barDirection;

	public Image background;

	public float bgWidthPerPowerUp;

	public float margin;

	private void Start()
	{
		// BarTemplate's Start runs before the buttons are built.
		base.Start();
		GameObject[] powerups = this.PreparePowerupsArray();
		this.Init(powerups);
	}

	/// <summary>
	/// ElriLio2 gets two buttons per bar and other single-player modes get one. Multiplayer
	/// gets null, which hides the bar.
	/// </summary>
	private GameObject[] PreparePowerupsArray()
	{
		GameObject[] result;
		if (GUtility.Me.gameMode == GameModes.ElriLio2)
		{
			result = new GameObject[2];
			if (this.barDirection == PowerUpsBar.BarDirection.FromRightToLeft)
			{
				result[0] = GUIConfig.instance.powerupsPrefabs.rerollOptionsPowerup;
				result[1] = GUIConfig.instance.powerupsPrefabs.switchTilesPowerup;
			}
			else
			{
				result[0] = GUIConfig.instance.powerupsPrefabs.undoPowerup;
				result[1] = GUIConfig.instance.powerupsPrefabs.removeTilesPowerup;
			}
		}
		else if (GUtility.Me.CurEMode.IsMultiplyer)
		{
			result = null;
		}
		else
		{
			result = new GameObject[1];
			if (this.barDirection == PowerUpsBar.BarDirection.FromRightToLeft)
			{
				result[0] = GUIConfig.instance.powerupsPrefabs.undoPowerup;
			}
			else
			{
				result[0] = GUIConfig.instance.powerupsPrefabs.removeTilesPowerup;
			}
		}
		return result;
	}

	private void Init(GameObject[] powerups)
	{
		if (powerups == null)
		{
			base.gameObject.SetActive(false);
		}
		else
		{
			Vector2 sizeDelta = this.background.rectTransform.sizeDelta;
			// Width is bgWidthPerPowerUp per button plus half the margin. For example, 2 buttons
			// at 120 with a margin of 20 give 250.
			sizeDelta.x = this.bgWidthPerPowerUp * powerups.Length + this.margin / 2f;
			this.background.rectTransform.sizeDelta = sizeDelta;
			Vector3 buttonPosition = Vector3.zero;
			// The first button sits one margin from the anchor, and each later one sits
			// bgWidthPerPowerUp further in barDirection. With FromRightToLeft, a margin of 20 and
			// a width of 120, x runs -20, then -140.
			buttonPosition.x = this.margin * (float)this.barDirection;
			buttonPosition.y = 0f;
			// sizeDelta is reused as the anchor point (1, 0.5), the right-middle of the bar, for
			// every button.
			sizeDelta.x = 1f;
			sizeDelta.y = 0.5f;
			for (int i = 0; i < powerups.Length; i++)
			{
				GameObject gameObject = PrefabsFactory.Instantiate(powerups[i], base.transform);
				RectTransform component = gameObject.GetComponent<RectTransform>();
				component.anchorMax = sizeDelta;
				component.anchorMin = sizeDelta;
				component.localScale = Vector3.one;
				component.anchoredPosition = buttonPosition;
				buttonPosition.x += this.bgWidthPerPowerUp * (float)this.barDirection;
			}
		}
	}
}
