/*
 * Spawns visual effects from prefab references and tracks them so that they can be cleared
 * together. Most spawns go through the private Instantiate wrapper, which records the object in
 * usedParticles and can schedule its removal. The Destroy overloads run removal coroutines on
 * Core.MonoBehaviourHost and untrack the object. Game over, restart and board destroy events
 * destroy everything still tracked. Dust and score bursts bypass tracking and use PrefabsFactory's
 * own delayed destroy. Throw and attack spawns return a ParticleInfo describing the effect's
 * length and a queue of hit times for the caller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class CustomParticlesHandler : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it stays null until this component's Start has run.
    /// </summary>
    public static CustomParticlesHandler instance;

    public GameObject floatingTextParticle;
	public GameObject coinGainParticle;
	public GameObject coinGainParticleBig;
	public GameObject timesUpParticle;

	public GameObject growingNumberParticle;
	public GameObject growingSpriteParticle;
	
	public GameObject floatingTextParticleCC2;
	public GameObject growingNumberParticleCC2;
	
	public GameObject explosionParticles;
	public GameObject multiplayerExplosion;
	public GameObject explosionStars;
	public GameObject energyGainParticle;

	public GameObject bombThrowParticle;
	public GameObject bombExplodeParticle;
	public GameObject fastRushLRParticle;
	public GameObject fastRushRLParticle;
	public GameObject attack1x5Particle;
	public GameObject freezeBombThrowParticle;
	public GameObject freezeParticle;

    public Vector3 floatingTextOffset;
	public Vector3 growingParticleOffset;
    public Vector3 coinGainPosition;
    public GameObject AnimTextMesh;
	public GameObject dust;

    public GameObject scoreStarBurstParticle;
    public GameObject scoreSmallStartBurstParticle;

    List<GameObject> usedParticles = new List<GameObject>();

    /// <summary>
    /// When set, CreateComboText hands all combo display to this delegate.
    /// </summary>
    public System.Action<int, int, Vector3> ComboTextMethod;

    /// <summary>
    /// These subscriptions are undone in OnDestroy.
    /// </summary>
    void Start()
	{
		instance = this;
        GUtility.OnGameOver += HandleOnGameOver;
        GUtility.OnGameRestart += HandleOnGameRestart;
        GUtility.OnBoardCreate += HandleOnBoardCreate;
        GUtility.OnBoardDestroy += HandleOnBoardDestroy;
    }

    void OnDestroy()
    {
        GUtility.OnGameOver -= HandleOnGameOver;
        GUtility.OnGameRestart -= HandleOnGameRestart;
        GUtility.OnBoardCreate -= HandleOnBoardCreate;
        GUtility.OnBoardDestroy -= HandleOnBoardDestroy;
    }

    void HandleOnGameOver()
    {
        DestroyAllUsedParticles();
    }

    void HandleOnGameRestart()
    {
        DestroyAllUsedParticles();
    }

    void HandleOnBoardCreate() { }

    void HandleOnBoardDestroy()
    {
        DestroyAllUsedParticles();
    }

    /// <summary>
    /// Shadows Object.Instantiate inside this class. A negative destoryAfter means no scheduled
    /// removal; the text spawns pass -1 and then schedule removal themselves after the
    /// CustomParticle duration.
    /// </summary>
    GameObject Instantiate(GameObject particle, float destoryAfter = -1, bool isLooped = false)
    {
        GameObject go = PrefabsFactory.Instantiate(particle);
        usedParticles.Add(go);
        if (destoryAfter >= 0)
        {
            if (isLooped)
            {
                DestroyLooped(go, destoryAfter);
            }
            else
            {
                Destroy(go, destoryAfter);
            }
        }

        return go;
    }

    void DestroyAllUsedParticles()
    {
        // Destroys every tracked object, including those still waiting on a removal coroutine,
        // then empties the list.
        foreach (var o in usedParticles)
        {
            PrefabsFactory.Destroy(o);
        }

        usedParticles.Clear();
    }

    /// <summary>
    /// As a member of this class, this overload is chosen over Object.Destroy for
    /// Destroy(GameObject, float) calls here, so delayed removals also untrack the object.
    /// </summary>
    void Destroy(GameObject particle, float delay)
    {
        Core.MonoBehaviourHost.StartCoroutine(DestoryCoro(particle, delay));
    }
    void DestroyLooped(GameObject particle, float delay)
    {
        Core.MonoBehaviourHost.StartCoroutine(DestoryCoroLooped(particle, delay));
    }

    /// <summary>
    /// After the delay, emission is stopped and live particles get main.duration more seconds to
    /// finish before the object is untracked and destroyed.
    /// </summary>
    IEnumerator DestoryCoroLooped(GameObject particle, float delay)
    {
        yield return new WaitForSeconds(delay);

        var ps = particle.GetComponent<ParticleSystem>();
        ps.Stop();
        yield return new WaitForSeconds(ps.main.duration);

        usedParticles.Remove(particle);
        PrefabsFactory.Destroy(particle);
    }

    IEnumerator DestoryCoro(GameObject particle, float delay)
    {
        yield return new WaitForSeconds(delay);

        usedParticles.Remove(particle);
        PrefabsFactory.Destroy(particle);
    }

    public void CreateDustParticle(Transform targetTrans)
    {
        GameObject go = PrefabsFactory.Instantiate(dust);
        // Placed one unit lower on z than the target.
        go.transform.position = targetTrans.transform.position - new Vector3(0, 0, 1f);
        go.SetActive(true);
        PrefabsFactory.Destroy(go, 1.3f);
    }

    public GameObject CreateScoreSmallBurst(Vector3 pos)
    {
        GameObject go = PrefabsFactory.Instantiate(scoreSmallStartBurstParticle);
        go.transform.position = pos - new Vector3(0, 0, 1f);

        // GetComponentsInChildren includes the root, so the whole hierarchy moves to the UI layer.
        var l = go.GetComponentsInChildren<Transform>().ToList();
        l.ForEach(o => o.gameObject.layer = LayerMask.NameToLayer("UI"));

        go.SetActive(true);
        // Not added to usedParticles, so the bulk clear does not reach it; PrefabsFactory removes
        // it after 1.04 s.
        PrefabsFactory.Destroy(go, 1.04f);

        return go;
    }

    public void CreateScoreStartBurst(Vector3 pos)
    {
        GameObject go = PrefabsFactory.Instantiate(scoreStarBurstParticle);
        go.transform.position = pos - new Vector3(0, 0, 1f);

        go.SetActive(true);
        PrefabsFactory.Destroy(go, 1.04f);
    }

    public void CreateFreezeBombExplosionParticle(Vector3 pos, float delay = 0)
    {
        Core.MonoBehaviourHost.StartCoroutine(CreateFreezeBombExplosionParticleCoro(pos, delay));
    }

    IEnumerator CreateFreezeBombExplosionParticleCoro(Vector3 pos, float delay = 0)
    {
        yield return new WaitForSeconds(delay);

        // Tracked, with removal after 7.04 s.
        GameObject particle = Instantiate(freezeParticle, 7.04f);
        particle.transform.position = pos - new Vector3(0, 0, 1f);
        particle.SetActive(true);
        particle.GetComponent<ParticleSystem>().Play(true);
    }

    public ParticleInfo CreateFreeezeBombThrowParticle(Vector3 pos, Vector3 dir = new Vector3())
    {
        GameObject particle = Instantiate(freezeBombThrowParticle, 1.04f);
        particle.transform.position = pos - new Vector3(0, 0, 1f);
        // dir.x above zero selects the mirrored rotation; the default zero vector takes the else
        // branch.
        if (dir.x > 0)
        {
            particle.transform.eulerAngles = new Vector3(195, -90, 0);
        }
        else
        {
            particle.transform.eulerAngles = new Vector3(-15, -90, 0);
        }
        particle.SetActive(true);
        particle.GetComponent<ParticleSystem>().Play(true);

        // One second long, with a single event at its end.
        ParticleInfo pInfo = new ParticleInfo(1f);
        pInfo.AddTimeEvent(1f);
        return pInfo;
    }

    public ParticleInfo CreateBombThrowParticle(Vector3 pos, Vector3 dir = new Vector3())
    {
        GameObject particle = Instantiate(bombThrowParticle, 1.04f);
        particle.transform.position = pos - new Vector3(0, 0, 1f);
        if (dir.x > 0)
        {
            particle.transform.eulerAngles = new Vector3(195, -90, 0);
        }
        else
        {
            particle.transform.eulerAngles = new Vector3(-15, -90, 0);
        }
        particle.SetActive(true);
        particle.GetComponent<ParticleSystem>().Play(true);

        ParticleInfo pInfo = new ParticleInfo(.8f);
        pInfo.AddTimeEvent(.8f);
        return pInfo;
    }

    public void CreateBombExplosionParticle(Vector3 pos, float delay = 0)
    {
        Core.MonoBehaviourHost.StartCoroutine(CreateBombExplosionParticleCoro(pos, delay));
    }

    IEnumerator CreateBombExplosionParticleCoro(Vector3 pos, float delay = 0)
    {
        yield return new WaitForSeconds(delay);

        GameObject particle = Instantiate(bombExplodeParticle, 2.04f);
        particle.transform.position = pos - new Vector3(0, 0, 1f);
        particle.SetActive(true);
        particle.GetComponent<ParticleSystem>().Play(true);
    }

    public void CreateAddFastRushParticle(Transform parent, Vector3 dir = new Vector3())
    {
        GameObject particlePrefab;
        // Positive dir.x uses the left-to-right prefab; zero or negative uses the right-to-left
        // one.
        if (dir.x > 0)
        {
            particlePrefab = fastRushLRParticle;
        }
        else
        {
            particlePrefab = fastRushRLParticle;
        }

        GameObject particle = Instantiate(particlePrefab, 2.04f);
        particle.transform.position = parent.transform.position - new Vector3(0, 0, 1f);
        // Passing true keeps the world position, and the effect then follows the parent.
        particle.transform.SetParent(parent, true);
        particle.SetActive(true);
    }

    public ParticleInfo CreateAttack1x5Particle(Vector3 pos, Vector3 dir = new Vector3())
    {
        // Looped removal: emission stops at 2.04 s, and the object is destroyed after a further
        // main.duration.
        GameObject particle = Instantiate(attack1x5Particle, 2.04f, true);
        particle.transform.position = pos - new Vector3(0, 0, 1f);
        particle.SetActive(true);
        if (dir.x > 0)
        {
            particle.transform.eulerAngles = new Vector3(190, -90, 90);
        }
        else
        {
            particle.transform.eulerAngles = new Vector3(-10, -90, 90);
        }
        particle.GetComponent<ParticleSystem>().Play(true);

        // Five events 0.3 s apart, from 0.3 to 1.5, all inside the 2 s duration; GetTimeEvent
        // hands them out in that order.
        ParticleInfo pInfo = new ParticleInfo(2f);
        pInfo.AddTimeEvent(.3f);
        pInfo.AddTimeEvent(.6f);
        pInfo.AddTimeEvent(.9f);
        pInfo.AddTimeEvent(1.2f);
        pInfo.AddTimeEvent(1.5f);

        return pInfo;
    }

    public static string GetComboText(int numberOfExtraTiles)
    {
        string result;
        // Maps 1 to 5 extra tiles to locale keys, with 4 and 5 sharing one key; 6 or more, and
        // zero or negative counts, fall to the default key.
        switch (numberOfExtraTiles)
        {
            case 1:
                result = "good";
                break;
            case 2:
                result = "great";
                break;
            case 3:
                result = "awsome";
                break;
            case 4:
                result = "magnificent";
                break;
            case 5:
                result = "magnificent";
                break;
            default:
                result = "perfect";
                break;
        }

        return Core.Locale.GetString(result);
    }

    public void CreateComboText(int numberOfExtraTiles, int value, TileBehaviour mainTile)
    {
        if (ComboTextMethod != null)
        {
            // The offset is added here because the delegate gets a raw position, while
            // CreateFloatingText adds floatingTextOffset itself.
            ComboTextMethod(numberOfExtraTiles, value, mainTile.transform.position + floatingTextOffset);
            return;
        }

        if (numberOfExtraTiles >= 1)
        {
            CreateFloatingText(GetComboText(numberOfExtraTiles), mainTile.transform.position, mainTile.GetCellColor(value).CellShadow);
        }
    }

    public void CreateGrowingParticle(int value, TileBehaviour mainTile)
    {
        // Uses the current mode's icon sprite when one is mapped for this value, and the number as
        // text otherwise.
        if (GUtility.Me.CurEMode.ValuesIcons.ContainsKey(value))
        {
            CreateGrowingParticle(GUtility.Me.CurEMode.ValuesIcons[value].GetSprite(), mainTile.transform.position, mainTile.GetCellColor(value).CellShadow);
        }
        else
        {
            CreateGrowingParticle(value.ToString(), mainTile.transform.position, mainTile.GetCellColor(value).CellShadow);
        }
    }

    public void CreateGrowingParticle(string text, Vector3 position, Color color)
    {
        // -1 skips scheduled removal in Instantiate; the Destroy call below untracks and removes
        // it after the animation's duration.
        GameObject particle = Instantiate(growingNumberParticle, -1);
        CustomParticle p = particle.GetComponent<CustomParticle>();
        position += growingParticleOffset;
        p.Init(text, position, color);

        Destroy(particle, p.duration);
    }

	public void CreateGrowingParticleCC2(string text, Vector3 position, Color color)
	{
		GameObject particle = Instantiate(growingNumberParticleCC2, -1);
		CustomParticle p = particle.GetComponent<CustomParticle>();
		position += growingParticleOffset;
		p.Init(text, position, color);
		
		Destroy(particle, p.duration);
	}

    public void CreateGrowingParticle(Sprite sprite, Vector3 position, Color color)
    {
        GameObject particle = Instantiate(growingSpriteParticle, -1);
        CustomParticle p = particle.GetComponent<CustomParticle>();
        position += growingParticleOffset;
        p.Init(sprite, position, color);

        Destroy(particle, p.duration);
    }

    public void CreateFloatingText(string text, Vector3 position, Color color)
    {
        GameObject particle = Instantiate(floatingTextParticle, -1);
        CustomParticle p = particle.GetComponent<CustomParticle>();
        position += floatingTextOffset;
        p.Init(text, position, color);

        Destroy(particle, p.duration);
    }

	public void CreateFloatingTextCC2(string text, Vector3 position, Color color)
	{
		GameObject particle = Instantiate(floatingTextParticleCC2, -1);
		CustomParticle p = particle.GetComponent<CustomParticle>();
		position += floatingTextOffset;
		p.Init(text, position, color);
		
		Destroy(particle, p.duration);
	}

	public void CreateTimesUpParticle(string text, Vector3 position, Color color)
	{
		GameObject particle = Instantiate(timesUpParticle, -1);
		CustomParticle p = particle.GetComponent<CustomParticle>();
		position += floatingTextOffset;
		p.Init(text, position, color);
		
		Destroy(particle, p.duration);
	}

	public void CreateStarsExplosion(Vector3 pos)
	{
		var p = Instantiate(explosionStars, -1);
		p.transform.position = pos - new Vector3(0, 0, 1f);
		p.SetActive(true);
		
		Destroy(p, 1.04f);
	}

    private int lastNoCoins;
    private int newNoCoins;

    public void CheckForCoinGain(int score, int scoreGain, int scorePerCoin, Vector3 position)
    {
        // Coin counts come from integer division. With scorePerCoin 100, score 250 and gain 180,
        // new is 430/100 = 4 and last is 2, so two coins burst. A scorePerCoin of zero throws
        // DivideByZeroException.
        newNoCoins = (score + scoreGain) / scorePerCoin;
        lastNoCoins = score / scorePerCoin;

        if (newNoCoins > lastNoCoins)
        {
            position.z--;
            CreateCoinGain(newNoCoins - lastNoCoins, position);
        }
    }

	public void CreateCoinGainBig(int burstSize, Vector3 position)
	{
		GameObject particle = Instantiate(coinGainParticleBig, -1);
		particle.transform.position = position;

		ParticleSystem p = particle.GetComponent<ParticleSystem>();
		// All burstSize particles are emitted at once, and the object is removed after the
		// system's duration.
		p.Emit(burstSize);

		Destroy(particle, p.duration);
	}
	
	public void CreateCoinGain(int burstSize, Vector3 position)
	{
		GameObject particle = Instantiate(coinGainParticle, -1);
		particle.transform.position = position;

		ParticleSystem p = particle.GetComponent<ParticleSystem>();
		p.Emit(burstSize);

		Destroy(particle, p.duration);
	}
	
	public void CreateEnergyGainParticle(string text, Vector3 position, Color color)
	{
		GameObject particle = Instantiate(energyGainParticle, -1);
		CustomParticle p = particle.GetComponent<CustomParticle>();

		// Unlike the floating text spawns, no offset is added to the position.
		p.Init(text, position, color);
		
		Destroy(particle, p.duration);
	}

	public void DelayedPlayUnityParticles(float delay, GameObject particles, Vector3 position, float offsetZ = 0)
	{
		// This coroutine runs on this component, not on Core.MonoBehaviourHost like the removal
		// coroutines.
		StartCoroutine(DelayedPlayUnityParticlesCoroutine(delay, particles, position, offsetZ));
	}

	public IEnumerator DelayedPlayUnityParticlesCoroutine(float delay, GameObject particles, Vector3 position, float offsetZ = 0)
	{
		yield return new WaitForSeconds(delay);
		PlayUnityParticles(particles, position, offsetZ);
	}
	
	public void PlayUnityParticles(GameObject particles, Vector3 position, float offsetZ = 0)
	{
		GameObject particle = Instantiate(particles, -1);
		position.z += offsetZ;
		particle.transform.position = position;

		ParticleSystem p = particle.GetComponent<ParticleSystem>();
		Destroy(particle, p.duration);
	}
	public void PlayUnityParticles(GameObject particles, Vector3 position, Color c, float offsetZ = 0)
	{
		GameObject particle = Instantiate(particles, -1);
		position.z += offsetZ;
		particle.transform.position = position;

		ParticleSystem p = particle.GetComponent<ParticleSystem>();
		// startColor applies to particles emitted from now on.
		p.startColor = c;
		Destroy(particle, p.duration);
	}
    /// <summary>
    /// Holds an effect's length and a first-in, first-out list of event times, with the list
    /// created on the first AddTimeEvent.
    /// </summary>
    public class ParticleInfo
    {
        public float duration;
        public List<float> particleEvents;

        public ParticleInfo(float duration)
        {
            this.duration = duration;
        }

        public void AddTimeEvent(float timeEvent)
        {
            if (particleEvents == null)
            {
                particleEvents = new List<float>();
            }

            particleEvents.Add(timeEvent);
        }

        public bool IsTimeEvent()
        {
            if (particleEvents == null)
            {
                return false;
            }

            if (particleEvents.Count > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Removes and returns the earliest event, and returns 0 when none remain.
        /// </summary>
        public float GetTimeEvent()
        {
            if (!IsTimeEvent()) return 0;

            float timeEvent = particleEvents[0];
            particleEvents.RemoveAt(0);

            return timeEvent;
        }

        /// <summary>
        /// Returns the remaining count, as a float.
        /// </summary>
        public float NumberOfTimeEvents()
        {
            if (!IsTimeEvent()) return 0;

            return particleEvents.Count;
        }
    }
}
