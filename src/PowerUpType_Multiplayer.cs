/// <summary>
/// The multiplayer power-ups; the value is the power-up's id in messages and in MultiplayerConfig.
/// </summary>
public enum PowerUpType_Multiplayer
{
	Freeze = 0,
	SetOnes = 1,
	Bomb = 2
}
