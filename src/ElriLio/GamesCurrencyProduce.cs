using System;

namespace ElriLio {
	/// <summary>
	/// Analytics record of currency the player got. Produce only records and reports it: the
	/// caller credits the coins itself.
	/// </summary>
	public class GamesCurrencyProduce {
		public Unit<string> place = new Unit<string>() { name = "place", value = string.Empty };
		public Unit<int> amount = new Unit<int>() { name = "amount", value = 0 };

		public static event Action<GamesCurrencyProduce> OnProduce;

		public GamesCurrencyProduce(eGetCurrencyPlace place, int amount) {
			this.place.value = place.ToString();
			this.amount.value = amount;
		}

		public static void Produce(eGetCurrencyPlace place, int amount) {
			var record = new GamesCurrencyProduce(place, amount);
			Log.Info("[Analytics ] " + record);
			if (OnProduce != null)
				OnProduce(record);
		}

		public override string ToString() {
			return "GamesCurrencyProduce " + place + " " + amount;
		}
	}
}
