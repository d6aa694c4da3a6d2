namespace ElriLio2.IxlaVel.Gaming.Engine
{
	/// <summary>
	/// The name ElriLio2 uses for ElriLio.SerializationType; GameEngine converts it.
	/// </summary>
	public enum SerializationType
	{
		XML = ElriLio.SerializationType.XML
	}
}
