using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class SplashFade : MonoBehaviour
{
	public List<Image> listSplashes;
	public float time = 2f;

	/// <summary>
	/// Shows every splash image at full alpha at once, keeps them up for time seconds, fades them
	/// out over 0.3 seconds and then disables this object.
	/// </summary>
	private IEnumerator Start()
	{
		foreach(Image i in listSplashes)
		{
			i.CrossFadeAlpha(1,0,true);
		}
		yield return new WaitForSeconds(time);
		foreach(Image i in listSplashes)
		{
			i.CrossFadeAlpha(0,0.3f,true);
		}
		yield return new WaitForSeconds(0.3f);
		this.gameObject.SetActive(false);
	}
}
