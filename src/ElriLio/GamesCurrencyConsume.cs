/*
 * Consume turns its arguments into a record of four named units, logs the record's text and hands
 * the same object to any OnConsume listeners.
 */
using System;

namespace ElriLio {
	/// <summary>
	/// Analytics record of currency the player spent. Consume only records and reports it: the
	/// caller takes the currency itself.
	/// </summary>
	public class GamesCurrencyConsume {
		public Unit<string> currency = new Unit<string>() { name = "currency", value = string.Empty };
		public Unit<int> amount = new Unit<int>() { name = "amount", value = 0 };
		public Unit<string> place = new Unit<string>() { name = "place", value = string.Empty };
		public Unit<string> remark = new Unit<string>() { name = "remark", value = string.Empty };

		public static event Action<GamesCurrencyConsume> OnConsume;

		public GamesCurrencyConsume(eCurrencyType currency, int amount, eConsumePlace place, string remark) {
			this.currency.value = currency.ToString();
			this.amount.value = amount;
			this.place.value = place.ToString();
			// A null remark is stored as empty, so the record never holds null text.
			this.remark.value = remark ?? string.Empty;
		}

		public static void Consume(eCurrencyType currency, int amount, eConsumePlace place, string remark = null) {
			var record = new GamesCurrencyConsume(currency, amount, place, remark);
			Log.Info("[Analytics ] " + record);
			// Without a listener the event is null and calling it would throw, so the call is
			// skipped.
			if (OnConsume != null)
				OnConsume(record);
		}

		public override string ToString() {
			// Each unit prints as name=value: Coin, 50, MoveATile and no remark give
			// "GamesCurrencyConsume currency=Coin amount=50 place=MoveATile remark=".
			return "GamesCurrencyConsume " + currency + " " + amount + " " + place + " " + remark;
		}
	}
}
