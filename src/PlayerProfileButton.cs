/*
 * A profile button that shows the player's avatar and visible level. It refreshes on Start,
 * whenever the menu becomes active, and whenever the client reports player data.
 */
using UnityEngine.UI;
using Valtanix.UI;
using ZENVINIA;

public class PlayerProfileButton : Valtanix.UI.Button
{
    public Image avatar;
    public Label level;
    public Image experienceBar;

    override protected void Start()
    {
        base.Start();
        Init();
        MenuState.OnMenuBecameActive += Init;
        Client.Instance.PlayerDataSet += Init;
    }
    override protected void OnDestroy()
    {
        base.OnDestroy();
        MenuState.OnMenuBecameActive -= Init;
        Client.Instance.PlayerDataSet -= Init;
    }
    /// <summary>
    /// Lets the same refresh be attached to an event that passes a string; the id itself is not
    /// used.
    /// </summary>
    void Init(string playerID)
    {
        Init();
    }
    void Init()
    {
        avatar.sprite = PlayerProfile.playerPicture; 
        level.SetTextDirectly(ZENVINIA.LevellingManager.visibleLevel.ToString());
  
    }
}
