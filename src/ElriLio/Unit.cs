namespace ElriLio {
	/// <summary>
	/// One named value of an analytics record.
	/// </summary>
	public class Unit<T> {
		public string name;
		public T value;

		public void Clear() {
			value = default(T);
		}

		public override string ToString() {
			return name + "=" + value;
		}
	}
}
