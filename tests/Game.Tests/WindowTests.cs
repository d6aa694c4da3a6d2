/*
 * Exercises window handling on a scene of two standard windows, a modal and two huds that a static
 * scene builder creates. The scene is loaded additively after each fresh boot. Tests act on
 * windows through Core.UI and run engine time so transitions can finish. They then assert
 * visibility, enabled and focus state, and the order of transition events.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;
using Valtanix.UI;
using Valtanix.UI.DefinedWindows;
using Xunit;

namespace GameTests
{
	public class WindowTests : TestGame
	{
		/// <summary>
		/// First is passed true and is already visible when a test starts. Second and Modal stay
		/// hidden until shown.
		/// </summary>
		[SceneBuilder("WindowTest", 99)]
		static void Build()
		{
			var canvas = new GameObject("Canvas").AddComponent<Canvas>();
			View.Window<StandardWindow>(canvas.transform, "First", true);
			View.Window<StandardWindow>(canvas.transform, "Second");
			View.Window<ModalWindow>(canvas.transform, "Modal");
			// Only this hud is on the OverModal layer, and the modal test expects it to stay
			// enabled while Modal is shown.
			View.Window<HudWindow>(canvas.transform, "OverModalHud", true).hudLayer = HudWindow.HudLayer.OverModal;
			View.Window<HudWindow>(canvas.transform, "Hud", true);
		}

		static T Window<T>(string key) where T : class, IWindow
		{
			return (T)Core.UI.GetWindow(key);
		}

		public WindowTests()
		{
			// The scene is loaded additively so the window scene joins the booted game instead of
			// replacing it. The half second after gives the load time to finish before GetWindow
			// is used.
			Engine.Boot("Init");
			Engine.Run(2f);
			SceneManager.LoadScene("WindowTest", LoadSceneMode.Additive);
			Engine.Run(0.5f);
		}

		[Fact]
		public void AStandardWindowHidesTheOneUnderItAndHidingItBringsThatBack()
		{
			var transitions = new List<string>();
			// from may be null, hence from?.Key, while to is dereferenced directly.
			Core.UI.TransitionWillStart += (from, to) => transitions.Add("will " + from?.Key + ">" + to.Key);
			Core.UI.TransitionEnded += (from, to) => transitions.Add("ended " + from?.Key + ">" + to.Key);
			StandardWindow first = Window<StandardWindow>("First"), second = Window<StandardWindow>("Second");
			Assert.True(first.IsVisible);

			second.Show();
			// Right after Show, one of the two windows is mid-transition, so the swap needs the
			// one-second run.
			Assert.True(second.IsInTransition || first.IsInTransition);
			Engine.Run(1f);
			Assert.True(first.IsHidden);
			Assert.True(second.IsVisible && second.IsEnabled && second.IsFocused);

			second.Hide();
			Engine.Run(1f);
			Assert.True(second.IsHidden);
			Assert.True(first.IsVisible && first.IsEnabled);
			// Each transition logs a will entry and then an ended entry, and hiding Second
			// reverses the pair back to First.
			Assert.Equal(new[] { "will First>Second", "ended First>Second", "will Second>First", "ended Second>First" }, transitions);
		}

		[Fact]
		public void AModalDisablesTheWindowsUnderItUntilItHidesButNotAnOverModalHud()
		{
			StandardWindow first = Window<StandardWindow>("First");
			HudWindow hud = Window<HudWindow>("Hud"), overModal = Window<HudWindow>("OverModalHud");
			var modal = Window<ModalWindow>("Modal");

			modal.Show();
			Engine.Run(1f);
			// The modal leaves First visible but disabled, unlike a standard window, which hides
			// the one under it.
			Assert.True(first.IsVisible);
			Assert.False(first.IsEnabled);
			Assert.False(hud.IsEnabled);
			Assert.True(overModal.IsEnabled);
			Assert.True(modal.IsEnabled);

			modal.Hide();
			Engine.Run(1f);
			Assert.True(first.IsEnabled);
			Assert.True(hud.IsEnabled);
		}

		[Fact]
		public void AMessageDialogReportsTheIndexOfThePressedButton()
		{
			int answered = -1, reported = -1;
			System.Action<int> report = i => reported = i;
			MessageDialog.ButtonPressed += report;
			// The callback and the static ButtonPressed event both get the pressed index. With No
			// and Yes, Button1 is Yes at index 1, and no Button2 exists.
			Core.UI.DefinedWindows.MessageDialog.Show("ExitTitle", "ExitMessage", new[] { "No", "Yes" }, i => answered = i);
			Engine.Run(1f);
			Assert.Equal("Yes", UIInput.FindActive("MessageDialog/Button1/Label").GetComponent<Label>().text);
			Assert.False(UIInput.FindActive("Button2") != null);

			Assert.True(UIInput.Click(UIInput.FindActive("MessageDialog/Button1")));
			Engine.Run(1f);
			// The static handler is removed so it does not stay attached after this test.
			MessageDialog.ButtonPressed -= report;
			Assert.Equal(1, answered);
			Assert.Equal(1, reported);
			Assert.True(Core.UI.GetWindow("MessageDialog").IsHidden);
		}
	}
}
