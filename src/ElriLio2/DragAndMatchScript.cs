/*
 * Handles touch and mouse input on the game board: picking up an option piece from the tray,
 * dragging it, dropping it onto the grid, rotating it with a tap, and the tile-switch and
 * tile-remove power-ups. Update reads the button's up, down and held states in that order each
 * frame. A drop whose cells all land on distinct base tiles starts SetOptionInGrid, which links
 * the cells, shifts the remaining tray slots, runs the match check and generates a replacement
 * option. Any other release animates the piece back to its tray slot through SendBackOption. The
 * switch power-up is a two-click sequence driven by the IsSwitchTile flags: StartSwitchTile, then
 * a select click, then a place click, which runs AnimateCell and ends in EndSwitchTile.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ElriLio2
{
	public class DragAndMatchScript : MonoBehaviour
	{
		/// <summary>
		/// Circle radius for board cells during a switch; MakeCollidersBigger(false) sets them back
		/// to 0.335, half this value, so cells are easier to hit while switching.
		/// </summary>
		public const float DefaultColliderRadius = 0.67f;
		public static DragAndMatchScript Instance;

		/// <summary>
		/// Tray slot positions for each option, indexed by OptionScript.IndexOfPosition;
		/// SendBackOption uses these in every mode except Extreme.
		/// </summary>
		public Vector3[] ClassicOptionPositions = new Vector3[]
		{
			new Vector3( -3f, -5.9f, 0f ),
			new Vector3(  0f, -5.9f, 0f ),
			new Vector3(  3f, -5.9f, 0f )
		};
		public Vector3[] ExtremeOptionPositions = new Vector3[]
		{
			new Vector3( -2.46f, -9.9f, 0f ),
			new Vector3(  1.25f, -9.9f, 0f ),
			new Vector3(  4.99f, -9.9f, 0f )
		};

		/// <summary>
		/// Board indexes collected for the option being placed; SetOptionInGrid clears it before
		/// linking cells and reads it after a short wait.
		/// </summary>
		public List<GridIndex> SetOptionsIndexes;

		/// <summary>
		/// Always false during the tutorial, so its prompts never block input; otherwise true
		/// whenever the UI has a focused window.
		/// </summary>
		public static bool IsPopup
		{
			get
			{
				if( GUtilityForElriLio2.Me.PProgress.IsTutorial )
					return false;
				
				return Core.UI.GetCurrentFocusedWindow() != null;
			}
		}
		static Vector3 enlargedOptionsSize = new Vector3( 1.1f, 1.1f, 1.0f );

		/// <summary>
		/// In Extreme mode options sit in the tray at 1.341146 times normal scale, and
		/// SendBackOption restores that scale.
		/// </summary>
		void Awake()
		{
			Instance = this;
			SetOptionsIndexes = new List<GridIndex>();

			if( GUtilityForElriLio2.Me.CurrentGamePlayMode == GamePlayModes.Extreme )
				scaleMultiPlier = 1.341146f;
			else
				scaleMultiPlier = 1;

		}

		/// <summary>
		/// The piece currently pressed or dragged, either a tray option or the parent of a number
		/// tile; null when nothing is held.
		/// </summary>
		GameObject OptionGameObject = null;
		bool canMoveObject = false;
		public bool CanMoveObject
		{
			get
			{
				return canMoveObject;
			}

			set
			{
				if( canMoveObject != value )
				{
					canMoveObject = value;
				}
			}
		}
		float IdleTimer;
		GameObject SelectedTileForPowerup; //Tile already on board
		GameObject SelectedTileBaseForPowerup;
		bool IsRotated;
		bool IsSettingOption;
		float scaleMultiPlier = 1;
		/// <summary>
		/// &amp;&amp; binds tighter than ||, so this is true while a held piece is being dragged,
		/// or while a switch animation runs even with nothing held.
		/// </summary>
		public bool IsAction()
		{
			return CanMoveObject && OptionGameObject != null || isCellAnimating;
		}

		/// <summary>
		/// Returns the first hit tagged BaseTile among everything under the pointer, so pieces
		/// lying on top of a cell don't hide it; a default hit with a null collider means none was
		/// found.
		/// </summary>
		RaycastHit2D GetBaseTileUnderMouse()
		{
			int layerMask = 1 << 2; //Skip the ignore raycast layer
			layerMask = ~layerMask;

			var hits = Physics2D.RaycastAll( GamePlayScriptElriLio2.Instance.GamePlayCamera.ScreenToWorldPoint( Input.mousePosition ), Vector2.zero, layerMask );
			for( int i = 0; i < hits.Length; i++ )
				if( hits[ i ].collider.CompareTag( "BaseTile" ) )
					return hits[ i ];

			return new RaycastHit2D();
		}

		void Update()
		{
			// A switch power-up keeps input alive under its own message popup. Otherwise any
			// screen change, popup or loading drops the held piece back to the tray and resets the
			// drag state.
			if( Singleton<GUtilityForElriLio2>.Me.ActiveScreen != ScreenType.GamePlay || ( IsPopup && !IsSwitchTileRunning ) || Singleton<GUtilityForElriLio2>.Me.IsLoading )
			{
				if( OptionGameObject )
					SendBackOption( OptionGameObject );
				OptionGameObject = null;
				CanMoveObject = false;

				// Resetting to the sentinel keeps a later press from reading a stale start height.
				yDownPos = -999;
				return;
			}

			// The release is handled before the press, so a release and a new press in the same
			// frame finish the old gesture first.
			if( Input.GetMouseButtonUp( 0 ) )
			{
				if( OptionGameObject != null && !IsSwitchTileSelectRunning )
				{
					OptionScript os = OptionGameObject.GetComponent<OptionScript>();
					List<GameObject> hittedBaseTiles = new List<GameObject>();
					// Each cell of the option is cast at its own position against layer 12.
					// Duplicates are skipped, so two cells over one base tile count once and the
					// drop is refused.
					for( int i = 0; i < os.NumberOfCellsIncluded; i++ )
					{
						RaycastHit2D hit2 = Physics2D.Raycast( os.CellsIncluded[ i ].transform.position, Vector2.zero, 100f, 1 << 12 );
						if( hit2.collider != null && hit2.collider.gameObject.CompareTag( "BaseTile" ) )
							if( !hittedBaseTiles.Contains( hit2.collider.gameObject ) )
								hittedBaseTiles.Add( hit2.collider.gameObject );
					}

					// Placement needs every cell over a different base tile; a piece hanging
					// partly off the board falls through to the rotate check and goes back to the
					// tray.
					if( hittedBaseTiles.Count == OptionGameObject.GetComponent<OptionScript>().NumberOfCellsIncluded )
						StartCoroutine( SetOptionInGrid( OptionGameObject, hittedBaseTiles ) );
					else
					{
						//Rotate
						RaycastHit2D hit = Physics2D.Raycast( GamePlayScriptElriLio2.Instance.GamePlayCamera.ScreenToWorldPoint( Input.mousePosition ), Vector2.zero );
						if( hit.collider != null && OptionGameObject != null )
						{
							if( OptionGameObject == hit.transform.gameObject || ( hit.transform.parent != null && OptionGameObject == hit.transform.parent.gameObject ) )
							{
								// A rotation is a tap: the release must land on the piece, it must
								// not have been dragged, and it must have more than one cell.
								// During the tutorial it only turns in the "Rotate" step.
								if( !CanMoveObject && OptionGameObject.GetComponent<OptionScript>().NumberOfCellsIncluded > 1 )
								{
									if( !GUtilityForElriLio2.Me.PProgress.IsTutorial || ( GUtilityForElriLio2.Me.PProgress.IsTutorial && AnimateHand.Instance.TutorialState == "Rotate" ) )
										OptionGameObject.GetComponent<OptionScript>().Rotate();
									IsRotated = true;
									if( GUtilityForElriLio2.Me.PProgress.IsTutorial && GamePlayScriptElriLio2.Instance.CurrentState == TutorialStates.PlacedOne )
									{
										//Rotated Second Option
										GamePlayScriptElriLio2.Instance.CurrentState = TutorialStates.RotatedSecondOption;

										if( AnimateHand.Instance.TutorialState != "Rotated" )
											CC2Tutorial.Ins.ShowTutorialPopUp( CC2Tutorial.TutorialSteps.Msg4, 10f );

										AnimateHand.Instance.TutorialState = "Rotated";
										AnimateHand.Instance.HandObj.SetActive( false );
									}
								}
								GamePlayScriptElriLio2.RefreshBoardObjects();
								OptionGameObject.GetComponent<OptionScript>().ResetPositions();
							}
						}
						// Even after a rotation the piece is animated back to its slot, so it
						// always ends up in the tray.
						SendBackOption( OptionGameObject );
					}
				}
				OptionGameObject = null;
				CanMoveObject = false;
				yDownPos = -999;
			}

			// Presses are ignored while a match check, tile joining or a placement coroutine runs;
			// AnimateCell and SetOptionInGrid set the flags that block them.
			if( Input.GetMouseButtonDown( 0 ) && !GamePlayScriptElriLio2.Instance.IsChecking && !GamePlayScriptElriLio2.Instance.IsJoiningTiles && !IsSettingOption )
			{
				int layerMask = 1 << 2; //Skip the ignore raycast layer
				layerMask = ~layerMask;

				RaycastHit2D hit = Physics2D.Raycast( GamePlayScriptElriLio2.Instance.GamePlayCamera.ScreenToWorldPoint( Input.mousePosition ), Vector2.zero, layerMask );

				if( hit.collider != null || GUtilityForElriLio2.Me.PProgress.IsTutorial )
				{
					// Without a switch running, a press picks a piece; during the tutorial only
					// the named option for the current hand step can be taken.
					if( !IsSwitchTileRunning )
					{
						//Select Piece
						if( !GUtilityForElriLio2.Me.PProgress.IsTutorial && hit.collider != null && hit.collider.tag == "Option" || ( GUtilityForElriLio2.Me.PProgress.IsTutorial && hit.collider != null && hit.collider.tag == "Option" && AnimateHand.Instance.TutorialState == "Option1" && hit.collider.gameObject.name == "1_Option" ) || ( GUtilityForElriLio2.Me.PProgress.IsTutorial && hit.collider != null && hit.collider.tag == "Option" && AnimateHand.Instance.TutorialState == "Rotate" && hit.collider.gameObject.name == "2_Option" ) || ( GUtilityForElriLio2.Me.PProgress.IsTutorial && hit.collider != null && hit.collider.tag == "Option" && AnimateHand.Instance.TutorialState == "Rotated" && hit.collider.gameObject.name == "2_Option" ) )
						{
							OptionGameObject = hit.transform.gameObject;
							MakeOptionLayerHigher( OptionGameObject.GetComponent<OptionScript>(), true );
							// Records the press height; dragging starts only once the pointer
							// rises above it.
							yDownPos = Input.mousePosition.y;
						}
						else if( !GUtilityForElriLio2.Me.PProgress.IsTutorial && hit.collider != null && hit.collider.transform.parent.tag == "NumberTile" )
						{
							OptionGameObject = hit.transform.parent.gameObject;
							yDownPos = Input.mousePosition.y;
						}

						//Tile Remove WildCard
						if( IsTileRemoveMode )
						{
							hit = GetBaseTileUnderMouse();

							// Only a tile under the pointer is removed and counted.
							if( hit.collider != null )
							{
								Singleton<GUtilityForElriLio2>.Me.PProgress.RemoveATileForWildCard++;
								GamePlayScriptElriLio2.Instance.RemoveTile( hit.collider.GetComponent<GamePlayCell>() );
							}
							OptionGameObject = null;
						}
					}
					else
					{
						// During a switch the click is resolved against the base tile under the
						// pointer, not against pieces.
						hit = GetBaseTileUnderMouse();

						//Start Switch
						if( IsSwitchTileSelectRunning && !IsSwitchTilePlaceRunning )
						{
							if( hit.collider != null && hit.collider.tag == "BaseTile" && hit.collider.GetComponent<GamePlayCell>().LinkedObject != null )
							{
								DeselectTileToPowerUp();
								SelectTileForPowerup( hit );
							}
						}
						else if( IsSwitchTileSelectRunning && IsSwitchTilePlaceRunning )
						{
							// DeselectTileToPowerUp does not clear SelectedTileForPowerup, so the
							// comparison below still sees the earlier pick. Clicking the same
							// piece again cancels it; clicking another piece selects that one
							// instead.
							if( hit.collider != null && hit.collider.tag == "BaseTile" && hit.collider.GetComponent<GamePlayCell>().IsLinked )
							{
								//Secondly select if the first selection was a mistake
								DeselectTileToPowerUp();
								if( SelectedTileForPowerup.Equals( hit.collider.GetComponent<GamePlayCell>().LinkedObject ) )
									IsSwitchTilePlaceRunning = false;
								else
									SelectTileForPowerup( hit );
							}
							else if( hit.collider != null && hit.collider.tag == "BaseTile" && !hit.collider.GetComponent<GamePlayCell>().IsLinked )
							{
								DeselectTileToPowerUp();
								StartCoroutine( AnimateCell( hit.collider.gameObject, SelectedTileForPowerup, hit.collider.transform, hit.collider.GetComponent<GamePlayCell>().RowNumber, hit.collider.GetComponent<GamePlayCell>().ColumnNumber ) );
								hit.collider.GetComponent<GamePlayCell>().IsLinked = true;
								hit.collider.GetComponent<GamePlayCell>().LinkedObject = SelectedTileForPowerup;
								hit.collider.GetComponent<GamePlayCell>().ColorIndex = SelectedTileBaseForPowerup.GetComponent<GamePlayCell>().ColorIndex;
								SelectedTileBaseForPowerup.GetComponent<GamePlayCell>().IsLinked = false;
								SelectedTileBaseForPowerup.GetComponent<GamePlayCell>().LinkedObject = null;
								EndSwitchTile( true );
							}
						}
					}
				}

			}

			// Only upward movement counts: pressed at y 300, the drag starts once the pointer
			// reaches 306, since 306 - 300 = 6 > 5. While yDownPos holds the -999 sentinel the
			// test always passes.
			if( Input.GetMouseButton( 0 ) )
			{
				if( Input.mousePosition.y - yDownPos > 5 )
					CanMoveObject = true;

				if( OptionGameObject != null )
				{
					OptionGameObject.transform.localScale = enlargedOptionsSize;
				}
			}

			// The piece is moved at most one world unit per frame toward a point above the
			// pointer, 1.5 units in Classic and 3.25 in other modes, so it stays visible above the
			// finger.
			if( OptionGameObject != null && CanMoveObject )
			{
				Vector3 pos = GamePlayScriptElriLio2.Instance.GamePlayCamera.ScreenToWorldPoint( Input.mousePosition );
				if( OptionGameObject.GetComponent<OptionScript>().MyRing != null )
				{
					OptionGameObject.GetComponent<OptionScript>().MyRing.SetActive( false );
				}
				float offset = Singleton<GUtilityForElriLio2>.Me.CurrentGamePlayMode == GamePlayModes.Classic ? 1.5f : 3.25f;
				OptionGameObject.transform.position = Vector3.MoveTowards( OptionGameObject.transform.position,
					new Vector3( pos.x, pos.y + offset, 0f ),
					1f );
			}
		}

		/// <summary>
		/// Shows a popup with only a title and text, no buttons or background; StartSwitchTile uses
		/// it for its instruction message.
		/// </summary>
		void ShowMessage( string title, string msg )
		{
			Core.Audio.Play( "FreamAppear" );
			var popupContent = new PopupWindow.PopupContent();
			popupContent.title = title;
			popupContent.text = msg;
			popupContent.forCoinsButton = false;
			popupContent.forVideoButton = false;
			popupContent.hasCancelButton = false;
			popupContent.showBackground = false;
			popupContent.popupPivot = 0.15f;
			PopupWindow.Instance.Show( popupContent, null, false, false );
		}

		bool isCellAnimating;
		/// <summary>
		/// Moves the switched piece g into cell a at board index (i, j). It shrinks to nothing,
		/// jumps to the cell 0.5 in front along z, and bounces back. IsChecking blocks new presses
		/// until the match check at (i, j) and the board save have run.
		/// </summary>
		System.Collections.IEnumerator AnimateCell( GameObject a, GameObject g, Transform positionTo, int i, int j )
		{
			isCellAnimating = true;
			var position = positionTo.position + new Vector3( 0, 0, -0.5f );
			GamePlayScriptElriLio2.Instance.IsChecking = true;
			iTween.Stop( g );
			// The piece is drawn above the board during the animation and set back to order 11 and
			// 12 once it lands.
			SelectedTileForPowerup.GetComponent<SpriteRenderer>().sortingOrder = 25;
			SelectedTileForPowerup.transform.GetChild( 0 ).GetComponent<SetSortingOrder>().SortingOrder = 26;
			SelectedTileForPowerup.transform.GetChild( 0 ).GetComponent<SetSortingOrder>().SetOrder();
			iTween.ScaleTo( g, Vector3.zero, 0.2f );
			yield return new WaitForSeconds( 0.21f );
			g.transform.position = position;
			iTween.ScaleTo( g, iTween.Hash( "scale", new Vector3( 1.05f, 1.05f, 1f ), "time", 0.2f, "easetype", iTween.EaseType.easeOutBounce ) );
			yield return new WaitForSeconds( 0.11f );
			a.GetComponent<GamePlayCell>().MyChildHover.SetActive( false );
			iTween.ShakePosition( GamePlayScriptElriLio2.Instance.GamePlayCamera.gameObject, new Vector3( 0.2f, 0.2f, 0f ), 0.2f );
			g.transform.localScale = new Vector3( 1f, 1f, 1f );
			SelectedTileForPowerup.GetComponent<SpriteRenderer>().sortingOrder = 11;
			SelectedTileForPowerup.transform.GetChild( 0 ).GetComponent<SetSortingOrder>().SortingOrder = 12;
			SelectedTileForPowerup.transform.GetChild( 0 ).GetComponent<SetSortingOrder>().SetOrder();
			GamePlayScriptElriLio2.Instance.IsChecking = false;
			GamePlayScriptElriLio2.Instance.CheckForMatchesNew( 0, i, j, true );
			SelectedTileForPowerup = null;
			GamePlayScriptElriLio2.Instance.SaveBoard();
			MakeCollidersBigger( false );
			isCellAnimating = false;
		}
		/// <summary>
		/// True sets every generated cell's circle collider to the default radius, false sets it
		/// back to the smaller radius; cells without a CircleCollider2D are skipped.
		/// </summary>
		void MakeCollidersBigger( bool value )
		{
			for( int i = 0; i < GamePlayScriptElriLio2.Instance.GeneratedCells.Count; i++ )
				for( int j = 0; j < GamePlayScriptElriLio2.Instance.GeneratedCells[ i ].Count; j++ )
				{
					if( value )
					{
						if( GamePlayScriptElriLio2.Instance.GeneratedCells[ i ][ j ].GetComponent<CircleCollider2D>() != null )
							GamePlayScriptElriLio2.Instance.GeneratedCells[ i ][ j ].GetComponent<CircleCollider2D>().radius = DefaultColliderRadius;
					}
					else
					{
						if( GamePlayScriptElriLio2.Instance.GeneratedCells[ i ][ j ].GetComponent<CircleCollider2D>() != null )
							GamePlayScriptElriLio2.Instance.GeneratedCells[ i ][ j ].GetComponent<CircleCollider2D>().radius = 0.335f;
					}
				}
		}

		bool switchingForCoins = false;
		public bool IsSwitchTileRunning = false;
		public bool IsSwitchTileSelectRunning = false;
		public bool IsSwitchTilePlaceRunning = false;
		/// <summary>
		/// A coin switch is refused when the balance is below the current cost; any other payment
		/// type always starts.
		/// </summary>
		public void StartSwitchTile( PowerUpButton.PaymentType payType = PowerUpButton.PaymentType.Coins )
		{
			if( payType == PowerUpButton.PaymentType.Coins && Core.Store.GetCurrencyCount() < GamePlayScriptElriLio2.Instance.CurrentSwitchTileCost )
				return;

			switchingForCoins = payType == PowerUpButton.PaymentType.Coins;
			IsSwitchTileRunning = true;
			IsSwitchTileSelectRunning = true;
			ShowMessage( "placeTile", "placeTileMsg1" );
			MakeCollidersBigger( true );
		}
		/// <summary>
		/// Coin payment is taken only when a tile actually moved; a successful deduction doubles
		/// the next price, for example 100 becomes 200. Any other case, including a failed
		/// deduction, counts a video switch and passes the current cost to
		/// GamesCurrencyProduce.Produce.
		/// </summary>
		public void EndSwitchTile( bool tileSwiched )
		{
			if( tileSwiched )
			{
				if( switchingForCoins && Core.Store.TryReduceCurrency( GamePlayScriptElriLio2.Instance.CurrentSwitchTileCost ) )
					GamePlayScriptElriLio2.Instance.CurrentSwitchTileCost *= 2;
				else
				{
					Singleton<GUtilityForElriLio2>.Me.PProgress.SwitchTileForVideoClassic++;
					ElriLio.GamesCurrencyProduce.Produce( ElriLio.eGetCurrencyPlace.CoinsVideoMoveATilePop, GamePlayScriptElriLio2.Instance.CurrentSwitchTileCost );
				}
			}
			IsSwitchTilePlaceRunning = false;
			IsSwitchTileSelectRunning = false;
			IsSwitchTileRunning = false;
			SelectedTileBaseForPowerup = null;
		}

		/// <summary>
		/// For example, with intParam 2 the mode stays on while the counter is 0 or 1 and ends at
		/// 2.
		/// </summary>
		bool IsTileRemoveMode
		{
			get
			{
				if( WildCards.WildCardsHandler.instance.usedWildCard != null && WildCards.WildCardsHandler.instance.usedWildCard.type == WildCards.eCardType.RemoveATile )
				{
					// The card's parameter gives the number of removals one card allows.
					int count = WildCards.WildCardsHandler.instance.usedRarityData.intParam;
					if( Singleton<GUtilityForElriLio2>.Me.PProgress.RemoveATileForWildCard < count )
					{
						return true;
					}
				}
				return false;
			}
		}
		/// <summary>
		/// Marks the picked piece and its cell and starts the pulse. The pulse component is added
		/// fresh each time, so DeselectTileToPowerUp must run first to remove the previous one.
		/// </summary>
		void SelectTileForPowerup( RaycastHit2D hit )
		{
			SelectedTileForPowerup = hit.collider.GetComponent<GamePlayCell>().LinkedObject;
			SelectedTileBaseForPowerup = hit.collider.gameObject;
			SelectedTileForPowerup.AddComponent<AnimateScaleOfCell>().IsAnimate = true;
			StartCoroutine( SelectedTileForPowerup.GetComponent<AnimateScaleOfCell>().AnimateScale() );
			IsSwitchTilePlaceRunning = true;
		}

		/// <summary>
		/// Stops the pulse, restores the scale saved by the component, and removes it; does nothing
		/// if no pulse component is attached.
		/// </summary>
		void DeselectTileToPowerUp()
		{
			if( SelectedTileForPowerup != null && SelectedTileForPowerup.GetComponent<AnimateScaleOfCell>() != null )
			{
				SelectedTileForPowerup.GetComponent<AnimateScaleOfCell>().IsAnimate = false;
				iTween.Stop( SelectedTileForPowerup );
				SelectedTileForPowerup.transform.localScale = SelectedTileForPowerup.GetComponent<AnimateScaleOfCell>().originalScale;
				Destroy( SelectedTileForPowerup.GetComponent<AnimateScaleOfCell>() );
				IsSwitchTilePlaceRunning = false;
			}
		}
		/// <summary>
		/// -999 marks no recorded press height.
		/// </summary>
		float yDownPos = -999;
		/// <summary>
		/// Saves undo state before the board changes, then links each option cell to the base tile
		/// hit under it, in CellsIncluded order. IsSettingOption blocks new presses until the
		/// replacement option has been generated.
		/// </summary>
		System.Collections.IEnumerator SetOptionInGrid( GameObject Option, List<GameObject> hittedBaseTiles )
		{
			GamePlayScriptElriLio2.Instance.SaveUndoOptions();
			GamePlayScriptElriLio2.Instance.SaveBoardForUndo();
			OptionScript os = Option.GetComponent<OptionScript>();
			SetOptionsIndexes = new List<GridIndex>();

			for( int i = 0; i < os.NumberOfCellsIncluded; i++ )
				os.CellsIncluded[ i ].GetComponent<OptionCell>().LinkTheTilesToGrid( hittedBaseTiles[ i ] );

			IsSettingOption = true;
			Core.Audio.Play( "DestinationTileSelected" );

			if( Option.GetComponent<OptionScript>().MyRing != null )
			{
				Option.GetComponent<OptionScript>().MyRing.SetActive( false );
			}

			// Options in slots below the placed one move up one slot. After placing slot 2, slot 1
			// becomes 2 and slot 0 becomes 1. Slot 0 is then emptied for GenerateOptionSetsOnlyOne
			// to refill.
			int indexremoved = os.IndexOfPosition;
			if( indexremoved > 0 )
				for( int i = indexremoved - 1; i >= 0; i-- )
				{
					if( i == 1 )
						GamePlayScriptElriLio2.Instance.GeneratedOptions[ i ].GetComponent<OptionScript>().IndexOfPosition = 2;
					else if( i == 0 )
						GamePlayScriptElriLio2.Instance.GeneratedOptions[ i ].GetComponent<OptionScript>().IndexOfPosition = 1;
					GamePlayScriptElriLio2.Instance.GeneratedOptions[ i + 1 ] = GamePlayScriptElriLio2.Instance.GeneratedOptions[ i ];
				}

			GamePlayScriptElriLio2.Instance.GeneratedOptions[ 0 ] = null;

			yield return new WaitForSeconds( 0.07f );
			// The short wait above gives the linking time to add its indexes; they are copied here
			// and sent to the match check as the placed positions.
			List<GridIndex> IndexesPlaced = new List<GridIndex>();
			if( SetOptionsIndexes.Count > 0 )
			{
				int[] IndexesRow = new int[ SetOptionsIndexes.Count ];
				int[] IndexesColumn = new int[ SetOptionsIndexes.Count ];
				for( int i = 0; i < IndexesRow.Length; i++ )
				{
					IndexesRow[ i ] = SetOptionsIndexes[ i ].Row;
					IndexesColumn[ i ] = SetOptionsIndexes[ i ].Column;
					IndexesPlaced.Add( new GridIndex( SetOptionsIndexes[ i ].Row, SetOptionsIndexes[ i ].Column ) );
				}

			}
			StartCoroutine( GamePlayScriptElriLio2.Instance.CheckForMatchesNew( true, IndexesPlaced, 0, true ) );
			yield return new WaitForSeconds( 0.15f );


			// In the tutorial, placing the first option moves to the rotate step and placing the
			// second ends the tutorial, each with timed popups.
			if( GUtilityForElriLio2.Me.PProgress.IsTutorial && Option.name == "1_Option" )
			{
				AnimateHand.Instance.TutorialState = "Rotate";
				AnimateHand.Instance.HandObj.SetActive( false );
				AnimateHand.Instance.Disable();

				yield return new WaitForSeconds( 1.5f );

				CC2Tutorial.Ins.ShowTutorialPopUp( CC2Tutorial.TutorialSteps.Msg3, 10f );

				yield return new WaitForSeconds( 1.0f );

				GamePlayScriptElriLio2.Instance.CurrentState = TutorialStates.PlacedOne;

				AnimateHand.Instance.TutorialState = "Rotate";
				AnimateHand.Instance.Animate();

				GamePlayScriptElriLio2.Instance.EnableAlphaOnCells();
			}
			else if( GUtilityForElriLio2.Me.PProgress.IsTutorial && Option.name == "2_Option" )
			{
				//Second Placed
				AnimateHand.Instance.TutorialState = "Placed2";
				GamePlayScriptElriLio2.Instance.CurrentState = TutorialStates.TutorialFinished;
				AnimateHand.Instance.HandObj.SetActive( false );

				yield return new WaitForSeconds( 1.5f );

				CC2Tutorial.Ins.ShowTutorialPopUp( CC2Tutorial.TutorialSteps.MsgEnd, 10f );
			}

			// The option object is destroyed only after the tutorial waits, and a single new
			// option is generated before input is released.
			SetOptionsIndexes = new List<GridIndex>();
			Destroy( Option );

			OptionsManager.Instance.GenerateOptionSetsOnlyOne();

			IsSettingOption = false;
		}

		/// <summary>
		/// Held pieces draw at order 20, with 21 on the first child, above board pieces; pieces
		/// back in the tray use 15 and 16.
		/// </summary>
		void MakeOptionLayerHigher( OptionScript opS, bool make )
		{
			if( make )
			{
				foreach( GameObject g in opS.CellsIncluded )
				{
					if( g != null )
					{
						g.GetComponent<SpriteRenderer>().sortingOrder = 20;
						g.transform.GetChild( 0 ).GetComponent<SetSortingOrder>().SortingOrder = 21;
						g.transform.GetChild( 0 ).GetComponent<SetSortingOrder>().SetOrder();
					}
				}

			}
			else
			{
				foreach( GameObject g in opS.CellsIncluded )
				{
					if( g != null )
					{
						g.GetComponent<SpriteRenderer>().sortingOrder = 15;
						g.transform.GetChild( 0 ).GetComponent<SetSortingOrder>().SortingOrder = 16;
						g.transform.GetChild( 0 ).GetComponent<SetSortingOrder>().SetOrder();
					}
				}
			}
		}

		/// <summary>
		/// Polls every half second until tile joining ends, then generates one new option.
		/// </summary>
		System.Collections.IEnumerator CheckIfJoiningCompletedAndThenGenerate()
		{
			while( GamePlayScriptElriLio2.Instance.IsJoiningTiles )
				yield return new WaitForSeconds( 0.5f );

			OptionsManager.Instance.GenerateOptionSetsOnlyOne();
		}

		/// <summary>
		/// Returns a piece to its tray slot for the current mode and scale over 0.1 seconds, with
		/// its ring shown and its drawing order lowered; a null piece is ignored.
		/// </summary>
		void SendBackOption( GameObject Option )
		{
			if( Option == null )
				return;

			MakeOptionLayerHigher( Option.GetComponent<OptionScript>(), false );
			if( Option.GetComponent<OptionScript>().MyRing != null )
			{
				Option.GetComponent<OptionScript>().MyRing.SetActive( true );
			}
			iTween.MoveTo( Option, GUtilityForElriLio2.Me.CurrentGamePlayMode == GamePlayModes.Extreme ? Instance.ExtremeOptionPositions[ Option.GetComponent<OptionScript>().IndexOfPosition ] : Instance.ClassicOptionPositions[ Option.GetComponent<OptionScript>().IndexOfPosition ], 0.1f );
			iTween.ScaleTo( Option, new Vector3( 1f, 1f, 1f ) * scaleMultiPlier, 0.1f );
			SetOptionsIndexes = new List<GridIndex>();
		}
	}

	/// <summary>
	/// Row and column of a board cell, as used by the match check.
	/// </summary>
	public struct GridIndex
	{
		public int Row;
		public int Column;
		public GridIndex( int row, int column )
		{
			Row = row;
			Column = column;
		}
	}
}
