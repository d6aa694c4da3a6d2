/*
 * Shows coin and gem totals in two labels. It subscribes to the store's currency change event
 * while enabled and pushes the current counts right away, so the labels are correct before any
 * change arrives.
 */
using UnityEngine;
using Valtanix;
using Valtanix.UI;

public class CurrencyHandler : MonoBehaviour
{
    private static readonly string coinsId = "coins";
    private static readonly string gemsId = "gems";

    public Label coinsCount;
    public Label gemsCount;

    private void OnEnable()
    {
        Core.Store.CurrencyCountChanged += CurrencyCountChanged;
        CurrencyCountChanged(coinsId, Core.Store.GetCurrencyCount(coinsId));
        CurrencyCountChanged(gemsId, Core.Store.GetCurrencyCount(gemsId));
    }

    private void OnDisable()
    {
        Core.Store.CurrencyCountChanged -= CurrencyCountChanged;
    }

    /// <summary>
    /// Currency IDs other than coins and gems are ignored. Each count is shown with a trailing plus
    /// sign, for example 250 becomes "250+".
    /// </summary>
    protected virtual void CurrencyCountChanged(string currencyID, int count)
    {
        if (currencyID.Equals(coinsId))
        {
            if (coinsCount != null)
            {
                coinsCount.SetTextDirectly(count.ToString() + "+");
            }
        }
        else if (currencyID.Equals(gemsId))
        {
            if (gemsCount != null)
            {
                gemsCount.SetTextDirectly(count.ToString() + "+");
            }
        }
    }
}
