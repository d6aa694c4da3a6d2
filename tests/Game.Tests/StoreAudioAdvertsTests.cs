using System.Collections.Generic;
using UnityEngine.Hosting;
using Valtanix.Audio;
using Valtanix.Store;
using Valtanix.TestModules.Plugins.Store;
using Xunit;

namespace GameTests
{
	public class StoreAudioAdvertsTests : TestGame
	{
		[Fact]
		public void ChestForCoinsTakesItsCostAndIsRefusedWithTooFewCoins()
		{
			Engine.Boot("Init");
			Core.Store.AddCurrency(150);

			Assert.True(Core.Store.TryItemPurchaseForCurrency("chest_00", "coins", 1));
			Assert.Equal(50, Core.Store.GetCurrencyCount());
			Assert.Equal(1, Core.Store.GetItemCount("chest_00"));

			Assert.False(Core.Store.TryItemPurchaseForCurrency("chest_00", "coins", 1));
			Assert.Equal(50, Core.Store.GetCurrencyCount("coins"));
			Assert.Equal(1, Core.Store.GetItemCount("chest_00"));
		}

		[Fact]
		public void RealMoneyPackIsCreditedOnlyWhenTheStorePluginSaysPaid()
		{
			Engine.Boot("Init");
			Assert.True(Engine.RunUntil(() => Core.Store.State == StoreState.Initialized, 2f));
			var results = new List<string>();
			Core.Store.ItemPurchaseSuccess += item => results.Add("paid " + item);
			Core.Store.ItemPurchaseFail += item => results.Add("failed " + item);

			Core.Store.TryItemPurchaseForRealMoney("coins_pack_01");
			Engine.Run(1f);
			Assert.Equal(new[] { "failed coins_pack_01" }, results);
			Assert.Equal(0, Core.Store.GetCurrencyCount("coins"));

			((StoreNative)Core.Plugins.Store).paysForTests = true;
			Core.Store.TryItemPurchaseForRealMoney("coins_pack_01");
			Engine.Run(1f);
			Assert.Equal("paid coins_pack_01", results[1]);
			Assert.Equal(500, Core.Store.GetCurrencyCount("coins"));
		}

		[Fact]
		public void VideoEndsInTheConfiguredResult()
		{
			Engine.Boot("Init");
			var results = new List<string>();
			Core.Adverts.Videos.PlaybackFinished += variant => results.Add("finished " + variant);
			Core.Adverts.Videos.PlaybackFailed += variant => results.Add("failed " + variant);
			Core.Adverts.Videos.PlaybackCancelled += variant => results.Add("cancelled " + variant);

			Assert.True(Core.Adverts.Videos.IsAvailable("VideoForCurrency"));
			Core.Adverts.Videos.Show("VideoForCurrency");
			Engine.Run(1f);

			Assert.Equal(new[] { "finished VideoForCurrency" }, results);
		}

		[Fact]
		public void MusicPausesDuringAVideoAndResumesAfterIt()
		{
			Engine.Boot("Init");
			Engine.Run(2f);
			var music = Core.Audio.GetAudioSource("MusicClassic");
			Assert.False(music.IsPaused);
			bool pausedDuringVideo = false;
			Core.Plugins.Ads.Video.ShowingStart += variant => pausedDuringVideo = music.IsPaused;

			Assert.True(AppModule.TryShowWideoAd());
			Engine.Run(1f);

			Assert.True(pausedDuringVideo);
			Assert.False(music.IsPaused);
		}

		[Fact]
		public void MutedSoundTypeStaysMutedAfterARestart()
		{
			Engine.Boot("Init");
			Core.Audio.SetMute(true, AudioType.Sfx);

			Engine.Quit();
			Engine.Boot("Init");

			Assert.True(Core.Audio.IsMuted(AudioType.Sfx));
			Assert.False(Core.Audio.IsMuted(AudioType.Music));
		}
	}
}
