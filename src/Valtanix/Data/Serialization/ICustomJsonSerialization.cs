namespace Valtanix.Data.Serialization {
	/// <summary>
	/// A type that writes and reads its own JSON instead of having its fields serialized.
	/// </summary>
	public interface ICustomJsonSerialization {
		string SerializeToJson ();
		void DeserializeFromJson (string data);
	}
}
