namespace Common.Serialization {
	/// <summary>
	/// An object that makes a copy of itself.
	/// </summary>
	public interface ICopy<T> {
		T Copy ();
	}
}
