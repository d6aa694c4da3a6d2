/*
 * Shows or hides the first child of this object as a loading indicator and copies that state into
 * the shared IsLoading flag. Awake spins the ring at 360 and starts it hidden.
 */
using UnityEngine;

namespace ElriLio2
{
	public class LoadingIndicatorScript : MonoBehaviour {

		public LoadingIndicatorScript Instance;
		GameObject loadingObj;
		// Use this for initialization
		void Awake () {

			Instance = this;
			loadingObj = transform.GetChild(0).gameObject;

			loadingObj.transform.Find("indicator").GetComponent<RotateRing>().speed = 360f;
			SetIndicator(false);
		}
		public void SetIndicator(bool active)
		{	
			if(active)
			{		
				loadingObj.SetActive(true);
				Singleton<GUtilityForElriLio2>.Me.IsLoading = true;
			}
			else
			{
				
				loadingObj.SetActive(false);
				Singleton<GUtilityForElriLio2>.Me.IsLoading = false;
			}
		}
	}
}
