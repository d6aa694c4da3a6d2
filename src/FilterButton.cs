/*
 * A filter button for one card mode, one rarity, or both. Pressing it stores that choice through
 * FiltersContainer and then raises Pressed, which an enabled FiltersContainer uses to rebuild the
 * whole filter view.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using Valtanix;
using Valtanix.Store;
using Valtanix.UI;
using Valtanix.Data.Preferences;

using WildCards;

public class FilterButton : Valtanix.UI.Button
{
    [Space(70f)]
    public eCardMode filterType1;
    public eRarity filterType2;

    public Image selectImage;

    public Action<FilterButton> Pressed;

    public void ButtonPressed()
    {
        Core.Audio.Play("Button");
        bool previousState = FiltersContainer.GetFilterState(filterType1, filterType2);
        FiltersContainer.SetFilterState(filterType1, filterType2, true);

        if (Pressed != null)
        {
            Pressed.Invoke(this);
        }
    }

    private void OnDisable()
    {
        // Clears the selection mark whenever the button is disabled, so it only shows as selected
        // again when the container marks it.
        SelectFilter(false);
    }

    public void SelectFilter(bool selected)
    {
        selectImage.gameObject.SetActive(selected);
        selectImage.enabled = selected;
    }

    public void EnableFilter(bool enable)
    {
        // Toggles the parent object, not the button itself, so the whole slot holding the button
        // is shown or hidden.
        gameObject.transform.parent.gameObject.SetActive(enable);
    }
}
