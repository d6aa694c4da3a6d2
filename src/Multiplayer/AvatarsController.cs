/*
 * Drives the two multiplayer avatars (their animators, icons and powerup effects) in response to
 * static score, powerup, winner and board events that Start subscribes to and OnDestroy removes.
 * PlayerType.My is played on p2Animator and Enemy on p1Animator. A positive score gain triggers an
 * animation chosen by score thresholds. A powerup throws particles from the user's avatar to the
 * other one and starts delayed hit animations as coroutines on Core.MonoBehaviourHost. A freeze
 * also plays an icon morph sequence on this component, with one coroutine kept per side.
 */
using SerializableDictionaries;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Multiplayer
{
	public class AvatarsController : MonoBehaviour
	{
		[System.Serializable]
		public class AnimationsDictionary : SerializableDictionary<AnimSteps, string> { }

		public enum AnimSteps { Attack, Jump, JumpRotate, Throw, HitAndShake, StrongAttack, Die, SoftHit, MediumHit, Shots5, SoftHit2, Show }
		/// <summary>
		/// Pool from which PlayAvatarAnimCoro picks one hit reaction at random.
		/// </summary>
		private List<AnimSteps> hitAnimNameList = new List<AnimSteps> { AnimSteps.HitAndShake, AnimSteps.MediumHit, AnimSteps.SoftHit, AnimSteps.SoftHit2 };
		/// <summary>
		/// Used as the start delay of the freeze icon sequence.
		/// </summary>
		public float flyingPowerupDuration = 0.2f;

		/// <summary>
		/// Length of each icon morph and the wait between freeze steps.
		/// </summary>
		public float freezeMorphDuration = 0.2f;

		[System.Serializable]
		public struct ScoreAnimationsThreshold
		{
			public int score;
			public AnimSteps animation;
		}

		/// <summary>
		/// Scene references for one side; avatarPosition gives the start and end points of thrown
		/// particles, and type decides which animator reacts.
		/// </summary>
		[System.Serializable]
		public struct PlayerObjects
		{
			public Transform avatarPosition;
			public SpriteMorph icon;
			public Transform avatarTransform;
		
			public PlayerType type;
		}

		public enum PlayerType
		{
			My,
			Enemy
		}

		private MultiplayerConfig multiplayerConfig;

		private IEnumerator enemyFreezeCoroutine;
		private IEnumerator playerFreezeCoroutine;

		/// <summary>
		/// Animator bool parameter name; OnEnable sets it true for both avatars and a settled
		/// winner sets it false on the loser.
		/// </summary>
		private static readonly string isAliveKey = "IsAlive";
		public Animator p1Animator;
		public Animator p2Animator;

		public Vector3 p1AInitPos;
		public Vector3 p2AInitPos;

		/// <summary>
		/// Maps each step to an animator trigger name; steps missing here are ignored by
		/// PlayAvatarAnim.
		/// </summary>
		public AnimationsDictionary animsDict;

		public PlayerObjects enemy;
		public PlayerObjects player;
		public Sprite[] freezeIcons;

		/// <summary>
		/// Threshold table read by GetScoreAnimation; the order of entries only matters for equal
		/// thresholds.
		/// </summary>
		public ScoreAnimationsThreshold[] scoresAnimations;

		public float attackSoundDelay = 0.3f;
		public float delayBetweenOnesSound = 0.2f;

		private void Start()
		{
			// multiplayerConfig must be set here before GetPowerUpAnimationGO can resolve a
			// resource path.
			multiplayerConfig = MultiplayerConfig.Instance;
			MessagesHandler.OnEnemyScoreReceived += OnEnemyScoreReceived;
			MessagesHandler.OnEnemyPowerupUse += OnEnemyPowerupUse;
			MessagesHandler.OnPlayerPowerupUse += OnPlayerPowerupUse;
			GUtility.OnScoreUpdate += UpdateMyScore;
			GUtility.OnSettleMultiplayerWinner += OnSettleMultiplayerWinner;
			GUtility.OnGameOver += HandleOnGameOver;
			GUtility.OnGameRestart += HandleOnGameRestart;
			GUtility.OnBoardCreate += HandleOnBoardCreate;
			GUtility.OnBoardDestroy += HandleOnBoardDestroy;
		}

		void OnDestroy()
		{
			// The events are static, so each subscription made in Start is removed here to stop
			// the events from calling a destroyed controller.
			MessagesHandler.OnEnemyScoreReceived -= OnEnemyScoreReceived;
			MessagesHandler.OnEnemyPowerupUse -= OnEnemyPowerupUse;
			MessagesHandler.OnPlayerPowerupUse -= OnPlayerPowerupUse;
			GUtility.OnScoreUpdate -= UpdateMyScore;
			GUtility.OnSettleMultiplayerWinner -= OnSettleMultiplayerWinner;
			GUtility.OnGameOver -= HandleOnGameOver;
			GUtility.OnGameRestart -= HandleOnGameRestart;
			GUtility.OnBoardCreate -= HandleOnBoardCreate;
			GUtility.OnBoardDestroy -= HandleOnBoardDestroy;
		}

		private void OnEnable()
		{
			SetAvatarBool(isAliveKey, true, PlayerType.My);
			SetAvatarBool(isAliveKey, true, PlayerType.Enemy);
		}

		private void OnDisable()
		{
			// Clears both icons so a frozen or morphing sprite does not stay when the controller
			// is next enabled.
			player.icon.SetSprite(null);
			player.icon.CallCleanUp();
			enemy.icon.SetSprite(null);
			enemy.icon.CallCleanUp();
		}

		/// <summary>
		/// Game over, restart and board creation all return both avatars to their bound pose; board
		/// destruction does nothing.
		/// </summary>
		void HandleOnGameOver()
		{
			ResetAnimators();
		}

		void HandleOnGameRestart()
		{
			ResetAnimators();
		}

		void HandleOnBoardCreate()
		{
			ResetAnimators();
		}

		void HandleOnBoardDestroy()
		{

		}

		private void ResetAnimators()
		{
			// Both animators are rebound and have their transforms reset to scale 1, no
			// rotation and their stored start positions.
			p1Animator.Rebind();
			p2Animator.Rebind();
			p1Animator.transform.localScale = Vector3.one;
			p2Animator.transform.localScale = Vector3.one;
			p1Animator.transform.rotation = Quaternion.identity;
			p2Animator.transform.rotation = Quaternion.identity;
			p1Animator.transform.localPosition = p1AInitPos;
			p2Animator.transform.localPosition = p2AInitPos;
		}

		#region Animation coroutines
		public IEnumerator PlayAvatarAnimCoro(List<AnimSteps> animsStep, PlayerType playerType = PlayerType.My, float delay = 0f)
		{
			yield return new WaitForSeconds(delay);
			// Random.Range with int bounds excludes the upper bound, so any entry can be picked;
			// an empty list would make the indexer throw.
			PlayAvatarAnim(animsStep[Random.Range(0, animsStep.Count)], playerType);
		}

		public IEnumerator PlayAvatarAnimCoro(AnimSteps animStep, PlayerType playerType = PlayerType.My, float delay = 0f)
		{
			yield return new WaitForSeconds(delay);
			PlayAvatarAnim(animStep, playerType);
		}
		#endregion

		#region Avatar animations API
		/// <summary>
		/// The PlayerType.My avatar is driven by p2Animator and the enemy by p1Animator;
		/// SetAvatarBool keeps the same pairing.
		/// </summary>
		public void PlayAvatarAnim(AnimSteps animStep, PlayerType playerType = PlayerType.My)
		{
			if (animsDict.ContainsKey(animStep))
			{
				if (playerType == PlayerType.My)
				{
					p2Animator.SetTrigger(animsDict[animStep]);
				}
				else if (playerType == PlayerType.Enemy)
				{
					p1Animator.SetTrigger(animsDict[animStep]);
				}
			}
		}

		public void SetAvatarBool(string boolName, bool state, PlayerType playerType = PlayerType.My)
		{
			if (playerType == PlayerType.My)
			{
				p2Animator.SetBool(boolName, state);
			}
			else if (playerType == PlayerType.Enemy)
			{
				p1Animator.SetBool(boolName, state);
			}
		}
		#endregion

		private void MorphIcon(SpriteMorph icon, Sprite sprite)
		{
			icon.Morph(sprite, freezeMorphDuration);
		}

		private IEnumerator FreezeAnimation(SpriteMorph icon, float delay)
		{
			yield return new WaitForSeconds(delay);
			MorphIcon(icon, freezeIcons[0]);
			yield return new WaitForSeconds(freezeMorphDuration);
			MorphIcon(icon, freezeIcons[1]);
			yield return new WaitForSeconds(freezeMorphDuration);
			MorphIcon(icon, freezeIcons[2]);
			yield return new WaitForSeconds(freezeMorphDuration);
			MorphIcon(icon, null);
			yield return new WaitForSeconds(freezeMorphDuration);
			icon.CallCleanUp();
		}

		private GameObject GetPowerUpAnimationGO(int powerupID)
		{
			// Instantiates the animation object at the resource path configured for this powerup
			// id.
			return ResourcesHandler.Instantiate(multiplayerConfig.powerUps.GetPowerUp(powerupID).animationGOResourcePath);
		}

		private IEnumerator PlayThrowOnesSounds(float startDelay)
		{
			yield return new WaitForSeconds(startDelay);
			// Plays five sounds spaced by delayBetweenOnesSound; with the default 0.2 s they sound
			// at 0, 0.2, 0.4, 0.6 and 0.8 s after startDelay.
			for (int i = 0; i < 5; i++)
			{
				Core.Audio.Play("powerup_ones_avatar");
				yield return new WaitForSeconds(delayBetweenOnesSound);
			}
		}
		
		private void AnimatePowerup(int powerup, PlayerObjects sourcePlayer, PlayerObjects otherPlayer, float animationDuration)
		{
			Vector3 sourcePlayerPosition = sourcePlayer.avatarPosition.position;
			Vector3 otherPlayerPosition = otherPlayer.avatarPosition.position;

			// Ids that match no handled powerup type fall to default and show nothing. Particles
			// are aimed along the vector from the source avatar to the other one. Hit reactions
			// wait for the delay from the emitter's GetTimeEvent and run on
			// Core.MonoBehaviourHost, so StopCoroutine calls on this component do not touch them.
			switch ((PowerUpType_Multiplayer)powerup)
			{
				case PowerUpType_Multiplayer.Freeze:
					CustomParticlesHandler.ParticleInfo freezeFlyEmmiter = CustomParticlesHandler.instance.CreateFreeezeBombThrowParticle(sourcePlayerPosition, otherPlayerPosition - sourcePlayerPosition);
					float freezeFlyDuration = freezeFlyEmmiter.GetTimeEvent();

					PlayAvatarAnim(AnimSteps.Throw, sourcePlayer.type);
					Core.Audio.Play("powerup_freeze_avatar");
					Core.MonoBehaviourHost.StartCoroutine(PlayAvatarAnimCoro(hitAnimNameList, otherPlayer.type, freezeFlyDuration));
					CustomParticlesHandler.instance.CreateFreezeBombExplosionParticle(otherPlayerPosition, freezeFlyDuration);
					break;
				case PowerUpType_Multiplayer.Bomb:
					CustomParticlesHandler.ParticleInfo bombFlyEmmiter = CustomParticlesHandler.instance.CreateBombThrowParticle(sourcePlayerPosition, otherPlayerPosition - sourcePlayerPosition);
					float bombFlyDuration = bombFlyEmmiter.GetTimeEvent();

					PlayAvatarAnim(AnimSteps.Throw, sourcePlayer.type);
					Core.Audio.Play("powerup_bomb_avatar");
					Core.MonoBehaviourHost.StartCoroutine(PlayAvatarAnimCoro(AnimSteps.Show, otherPlayer.type, bombFlyDuration));
					CustomParticlesHandler.instance.CreateBombExplosionParticle(otherPlayerPosition, bombFlyDuration);
					break;
				case PowerUpType_Multiplayer.SetOnes:
					CustomParticlesHandler.ParticleInfo setOnesFlyEmmiter = CustomParticlesHandler.instance.CreateAttack1x5Particle(sourcePlayerPosition, otherPlayerPosition - sourcePlayerPosition);

					// One hit reaction is queued before the loop, then each time event of the
					// emitter queues another hit reaction and a burst of five sounds.
					Core.MonoBehaviourHost.StartCoroutine(PlayAvatarAnimCoro(hitAnimNameList, otherPlayer.type, setOnesFlyEmmiter.GetTimeEvent()));
					PlayAvatarAnim(AnimSteps.Shots5, sourcePlayer.type);
					for (int i = 0; i < setOnesFlyEmmiter.NumberOfTimeEvents(); i++)
					{
						Core.MonoBehaviourHost.StartCoroutine(PlayAvatarAnimCoro(hitAnimNameList, otherPlayer.type, setOnesFlyEmmiter.GetTimeEvent()));
						Core.MonoBehaviourHost.StartCoroutine(PlayThrowOnesSounds(setOnesFlyEmmiter.GetTimeEvent()));
					}
					break;
				default:
					break;
			}
		}

		private void ReturnAnimationGO(GameObject animationGO)
		{
			ResourcesHandler.Destroy(animationGO);
		}

		private AnimSteps GetScoreAnimation(int score)
		{
			// Picks the entry with the highest threshold not above the score, the later entry
			// winning a tie, and Jump if none qualifies. With thresholds 10→Attack and
			// 30→StrongAttack, a gain of 25 gives Attack and 5 gives Jump. Because the running
			// threshold starts at -1, thresholds below -1 are never chosen.
			int lastScoreThreshold = -1;
			AnimSteps result = AnimSteps.Jump;

			for (int i = 0; i < scoresAnimations.Length; i++)
			{
				if (score >= scoresAnimations[i].score && scoresAnimations[i].score >= lastScoreThreshold)
				{
					lastScoreThreshold = scoresAnimations[i].score;
					result = scoresAnimations[i].animation;
				}
			}

			return result;
		}

		#region Events
		private void OnEnemyPowerupUse(int powerup, Dictionary<string, int> param = null)
		{
			// The enemy is the source and the local player the target.
			AnimatePowerup(powerup, enemy, player, flyingPowerupDuration);

			switch ((PowerUpType_Multiplayer)powerup)
			{
				case PowerUpType_Multiplayer.Freeze:
					// Any running freeze sequence on the player icon is stopped first so two
					// sequences never morph the same icon at once; the field then keeps the new
					// one for the next freeze.
					if (playerFreezeCoroutine != null)
					{
						StopCoroutine(playerFreezeCoroutine);
					}
					playerFreezeCoroutine = FreezeAnimation(player.icon, flyingPowerupDuration);
					StartCoroutine(playerFreezeCoroutine);
					break;
				default:
					break;
			}
		}

		private void OnEnemyScoreReceived(int score, int scoreGain)
		{
			// Zero or negative gains play nothing; the total score is not used.
			if (scoreGain > 0)
				PlayAvatarAnim(GetScoreAnimation(scoreGain), PlayerType.Enemy);
		}

		private void UpdateMyScore(int score, int scoreGain, bool animation = true)
		{
			if (scoreGain > 0)
				PlayAvatarAnim(GetScoreAnimation(scoreGain));
		}

		private void OnSettleMultiplayerWinner(ZENVINIA.EloWinner winner)
		{
			// Opponent marks the local avatar as not alive and Player marks the enemy; any other
			// result leaves both alive.
			switch (winner)
			{
				case ZENVINIA.EloWinner.Opponent:
					SetAvatarBool(isAliveKey, false, PlayerType.My);
					break;
				case ZENVINIA.EloWinner.Player:
					SetAvatarBool(isAliveKey, false, PlayerType.Enemy);
					break;
				default:
					break;
			}
		}

		private void OnPlayerPowerupUse(int powerup, Dictionary<string, int> param = null)
		{
			// Mirrors OnEnemyPowerupUse with the sides swapped: the local player throws, and the
			// freeze sequence runs on the enemy icon.
			AnimatePowerup(powerup, player, enemy, flyingPowerupDuration);
			switch ((PowerUpType_Multiplayer)powerup)
			{
				case PowerUpType_Multiplayer.Freeze:
					if (enemyFreezeCoroutine != null)
					{
						StopCoroutine(enemyFreezeCoroutine);
					}
					enemyFreezeCoroutine = FreezeAnimation(enemy.icon, flyingPowerupDuration);
					StartCoroutine(enemyFreezeCoroutine);
					break;
				default:
					break;
			}
		}
		#endregion
	}
}
