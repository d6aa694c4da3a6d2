using System;

namespace ElriLio2.IxlaVel.Gaming.Engine
{
	/// <summary>
	/// The name ElriLio2 uses for ElriLio.GameEngine's save slots and serialization; each call
	/// goes to ElriLio.GameEngine.
	/// </summary>
	public static class GameEngine
	{
		public static string Serialize(Type type, object value, SerializationType serializationType)
		{
			return ElriLio.GameEngine.Serialize(type, value, (ElriLio.SerializationType)serializationType);
		}

		public static object Deserialize(Type type, string data, SerializationType serializationType)
		{
			return ElriLio.GameEngine.Deserialize(type, data, (ElriLio.SerializationType)serializationType);
		}

		public static bool SavePlayerData(string slot, string data)
		{
			return ElriLio.GameEngine.SavePlayerData(slot, data);
		}

		public static bool LoadPlayerData(string slot, ref string data)
		{
			return ElriLio.GameEngine.LoadPlayerData(slot, ref data);
		}
	}
}
