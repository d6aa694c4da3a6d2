/*
 * Holds one purchase analytics record as eight named string fields that can be set, cleared,
 * logged or exported as a name-to-value dictionary. Its static members serve every record:
 * Purchase relays an in-app purchase to subscribers of OnPurchase, and PurchasePlace remembers
 * where the last purchase was started. PurchasePlace keeps a second value that skips the
 * remove-ads places. ItemIdToAnalytics turns a store item id into the enum used for analytics
 * reports.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace ElriLio {
	public class GamesPurchase {
		/// <summary>
		/// Each field pairs a fixed key name with its value; ToDictionary uses the name as the key,
		/// so the eight names must stay distinct or building the dictionary throws.
		/// </summary>
		public Unit<string> uptime = new Unit<string>() { name = "uptime", value = string.Empty };
		public Unit<string> source = new Unit<string>() { name = "source", value = string.Empty };
		public Unit<string> item = new Unit<string>() { name = "item", value = string.Empty };
		public Unit<string> action = new Unit<string>() { name = "action", value = string.Empty };
		public Unit<string> remark = new Unit<string>() { name = "remark", value = string.Empty };
		public Unit<string> order_time = new Unit<string>() { name = "order_time", value = string.Empty };
		public Unit<string> order_token = new Unit<string>() { name = "order_token", value = string.Empty };
		public Unit<string> order_signature = new Unit<string>() { name = "order_signature", value = string.Empty };

		private static ePurchasePlace lastPurchasePlace;
		private static ePurchasePlace lastPurchasePlaceWithoutNoAds;

		private static Dictionary<string, int> fjp;

		public static event Action<eAnalyticsInapps, ePurchaseAction> OnPurchase;

		public GamesPurchase(string uptime, string source, string item, string action, string remark = "", string order_time = "", string order_token = "", string order_signature = "") {
			this.uptime.value = uptime;
			this.source.value = source;
			this.item.value = item;
			this.action.value = action;
			this.remark.value = remark;
			this.order_time.value = order_time;
			this.order_token.value = order_token;
			this.order_signature.value = order_signature;
		}

		/// <summary>
		/// With no subscribers the event is null and the call does nothing.
		/// </summary>
		public static void Purchase(eAnalyticsInapps inapp, ePurchaseAction action) {
			if (OnPurchase != null)
				OnPurchase(inapp, action);
		}

		public static ePurchasePlace PurchasePlace {
			// Once the no-ads item is owned, the getter returns the last place that was not a
			// remove-ads screen. For example, setting a shop place and then RemoveAdsSettings
			// leaves the second field on the shop place, and that is what is reported after the
			// purchase.
			get {
				if (Core.Store.IsItemPurchased(AppModule.NoAdsName))
					return lastPurchasePlaceWithoutNoAds;

				return lastPurchasePlace;

			}
			set {
				Log.Info("[Analytics ] PurchasePlace: " + lastPurchasePlace.ToString());
				lastPurchasePlace = value;
				// Only places other than the two remove-ads places reach the second field, so it
				// always keeps the last place that could lead to a non-ads purchase.
				if (lastPurchasePlace != ePurchasePlace.RemoveAdsIapInterface && lastPurchasePlace != ePurchasePlace.RemoveAdsSettings) {
					lastPurchasePlaceWithoutNoAds = lastPurchasePlace;
				}
			}
		}

		public void Clear() {
			uptime.Clear();
			source.Clear();
			item.Clear();
			action.Clear();
			remark.Clear();
			order_time.Clear();
			order_token.Clear();
			order_signature.Clear();
		}

		public void Debug() {
			Log.Info(this.ToString());
		}

		public override string ToString() {
			string text = "GamesPurchase " + uptime.ToString()
				+ " " + source.ToString()
				+ " " + item.ToString()
				+ " " + action.ToString()
				+ " " + remark.ToString()
				+ " " + order_time.ToString()
				+ " " + order_token.ToString()
				+ " " + order_signature.ToString();

			return text;
		}

		public Dictionary<string, string> ToDictionary() {
			// Appending string.Empty turns a null value into an empty string for every key except
			// uptime, whose value is stored as it stands.
			return new Dictionary<string, string>() {
		{ uptime.name, uptime.value },
		{ source.name, source.value + string.Empty },
		{ item.name, item.value + string.Empty },
		{ action.name, action.value + string.Empty },
		{ remark.name, remark.value + string.Empty },
		{ order_time.name, order_time.value + string.Empty },
		{ order_token.name, order_token.value + string.Empty },
		{ order_signature.name, order_signature.value + string.Empty }
	};
		}

		public static eAnalyticsInapps ItemIdToAnalytics(string itemID) {
			// Unknown ids, and a null id, fall to default and return None; for example
			// "coins_pack_03" gives MediumCoinsPack and "gems_pack_06" gives None.
			eAnalyticsInapps analytics = eAnalyticsInapps.None;
			switch (itemID) {
				case "no_ads":
					analytics = eAnalyticsInapps.RemoveAds;
					break;
				case "coins_pack_01":
					analytics = eAnalyticsInapps.MiniCoinsPack;
					break;
				case "coins_pack_02":
					analytics = eAnalyticsInapps.SmallCoinsPack;
					break;
				case "coins_pack_03":
					analytics = eAnalyticsInapps.MediumCoinsPack;
					break;
				case "coins_pack_04":
					analytics = eAnalyticsInapps.BigCoinsPack;
					break;
				case "coins_pack_05":
					analytics = eAnalyticsInapps.HugeCoinsPack;
					break;
				case "gems_pack_01":
					analytics = eAnalyticsInapps.MiniDiamondsPack;
					break;
				case "gems_pack_02":
					analytics = eAnalyticsInapps.SmallDiamondsPack;
					break;
				case "gems_pack_03":
					analytics = eAnalyticsInapps.MediumDiamondsPack;
					break;
				case "gems_pack_04":
					analytics = eAnalyticsInapps.BigDiamondsPack;
					break;
				case "gems_pack_05":
					analytics = eAnalyticsInapps.HugeDiamondsPack;
					break;
				default:
					break;
			}
			return analytics;
		}
	}
}
