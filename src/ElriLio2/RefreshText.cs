/*
 * Resizes a board number label to fit its character count whenever GamePlayScriptElriLio2 raises
 * RefreshBoardObjects. It then reapplies the sorting order, and AnimateBlast pulses the label
 * before destroying it and spawning dust.
 */
using UnityEngine;
using System.Collections;

namespace ElriLio2 {
public class RefreshText : MonoBehaviour {
	
	void Awake () {
		// Paired with the removal in OnDestroy so the static event never calls into a destroyed
		// label.
		GamePlayScriptElriLio2.RefreshBoardObjects += Refresh;	
	}
	
	void OnDestroy()
	{
		GamePlayScriptElriLio2.RefreshBoardObjects -= Refresh;
	}

	public void Refresh () {
		RefreshTextMesh(GetComponent<exSpriteFont>());
	}

	void RefreshTextMesh (TextMesh text) {
		switch(text.text.Length)
		{
		case 1:
			text.characterSize = 0.1f;
			break;
		case 2:
			text.characterSize = 0.08f;
			break;
		case 3:
			text.characterSize = 0.068f;
			break;
		case 4:
			text.characterSize = 0.068f;
			break;
		}
		if(GetComponent<SetSortingOrder>()){
			GetComponent<SetSortingOrder>().SetOrder();
		}
	}

	void RefreshTextMesh (exSpriteFont text) {
		text.renderCamera = GamePlayScriptElriLio2.Instance.GamePlayCamera;
		// Longer text gets a smaller scale, from 0.01 for one character down to 0.007 for four.
		// Other lengths keep the previous scale.
		switch(text.text.Length)
		{
		case 1:
			text.scale = new Vector2(0.01f,0.01f);
			break;
		case 2:
			text.scale = new Vector2(0.009f,0.009f);	
			break;
		case 3:
			text.scale = new Vector2(0.008f,0.008f);
			break;
		case 4:
			text.scale = new Vector2(0.007f,0.007f);
			break;
		}
		text.Commit();
		if(GetComponent<SetSortingOrder>()){
			GetComponent<SetSortingOrder>().SetOrder();
		}
	}

	public IEnumerator AnimateBlast (Color color) {
		iTween.ScaleTo(gameObject, new Vector3(1.1f,1.1f,1f), 0.2f);
		yield return new WaitForSeconds(0.2f);

		iTween.ScaleTo(gameObject, new Vector3(1f,1f,1f), 0.2f);
		yield return new WaitForSeconds(0.2f);

		iTween.ScaleTo(gameObject, new Vector3(1.2f,1.2f,1f), 0.5f);
		// Destroy is scheduled before the final wait, so the dust below is created 0.2s into the
		// last 0.5s grow while the object still exists.
		Destroy(gameObject,0.5f);
		yield return new WaitForSeconds(0.2f);
		
		Transform dust = MSOnPSManager.Me.CreateDust(transform,color);
		
		dust.transform.position += new Vector3(0f,0.1f,0f);
	}
}
}
