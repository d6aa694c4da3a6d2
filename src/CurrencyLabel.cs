/*
 * Keeps a label showing the count of one currency: Awake subscribes to store count changes and
 * fills the label at once with the current count, and OnDestroy unsubscribes.
 */
using UnityEngine;
using Valtanix;
using Valtanix.Store;
using Valtanix.UI;

public class CurrencyLabel : MonoBehaviour {

	[CurrencySelector]
	public string currencyId = string.Empty;

	private IWindow currencyHud;

    [HighlightIfNullOrEmpty]
    public Label coinsText;

	protected void Awake() {
		Core.Store.CurrencyCountChanged += Store_currencyCountChanged;
		Store_currencyCountChanged(currencyId, Core.Store.GetCurrencyCount(currencyId));
	}

	protected void OnDestroy() {
		Core.Store.CurrencyCountChanged -= Store_currencyCountChanged;
	}

	protected virtual void Store_currencyCountChanged(string currencyID, int count) {
		Log.Info("Update: CurrencyID: " + currencyID);
		// Changes to every currency arrive here, so events for other IDs are logged and then
		// dropped.
		if (currencyId != currencyID) return;
		
		if (coinsText != null) {
			coinsText.SetTextDirectly(count.ToString());
		}
	}

}
