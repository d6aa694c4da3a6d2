/*
 * Checks core engine services after a boot of the Init scene. It covers the state machine's change
 * events and the return from a sub-state, data properties kept across a quit and reboot, and
 * config containers fetched by key and deserialized into a node type. TestNode is that node type,
 * and its OnDeserialization keeps the container it was filled from for comparison.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Hosting;
using Valtanix.Data;
using Valtanix.Data.Config;
using Valtanix.Data.Preferences;
using Xunit;

namespace GameTests
{
	public class CoreTests : TestGame
	{
		public class TestNode : ConfigNode
		{
			public string title;
			public int[] levels;
			/// <summary>
			/// Private but marked SerializeField, so deserialization fills it; it is read through
			/// Size.
			/// </summary>
			[SerializeField] int size;
			/// <summary>
			/// NonSerialized, so it stays null after deserialization, as the config test asserts.
			/// </summary>
			[System.NonSerialized] public string hidden;
			public object sender;

			public int Size { get { return size; } }
			public override string Key { get { return "coreTestNode"; } }
			public override void OnDeserialization(object sender) { this.sender = sender; }
		}

		[Fact]
		public void StateSwitchesReportThePairAndALeftSubStateReturnsToItsParent()
		{
			Engine.Boot("Init");
			Assert.Equal("init", Core.States.Active.Key);
			var changes = new List<string>();
			// Records each change as "previous>current", so the list reads back the whole sequence
			// in order.
			Core.States.ActiveStateChanged += (previous, current) => changes.Add(previous.Key + ">" + current.Key);

			Core.States.SwitchState("game");
			Core.States.EnterSubstate("gameoversub");
			Assert.IsType<GameOverSubState>(Core.States.Active);
			((GameOverSubState)Core.States.Active).LeaveSubState();
			// The automatic return to the parent state is asserted only after 0.1 s of engine
			// time.
			Engine.Run(0.1f);

			Assert.Equal(new[] { "init>game", "game>gameoversub", "gameoversub>game" }, changes);
			Assert.IsType<GameState>(Core.States.Active);
			Assert.True(GameState.GameStateActive);
		}

		[Fact]
		public void DataPropertiesSurviveARestart()
		{
			Engine.Boot("Init");
			// One property uses cloud persistence and the other the default; both must come back
			// after the reboot.
			Core.Data.GetProperty("CC_Coins", 0, Persistence.Cloud).Value = 42;
			Core.Data.GetProperty<string>("currentPrestige").Value = "gold";

			Engine.Quit();
			Engine.Boot("Init");

			Assert.Equal(42, Core.Data.GetProperty<int>("CC_Coins").Value);
			Assert.Equal("gold", (string)Core.Data.GetProperty<string>("currentPrestige"));
		}

		[Fact]
		public void ConfigContainerDeserializesIntoANodeAndRunsOnDeserialization()
		{
			Engine.Boot("Init");
			Container container = Core.Config.GetContainer("coreTestNode");
			var node = Core.Config.GetDeserializedContainer<TestNode>("coreTestNode");

			Assert.Equal("board", node.title);
			Assert.Equal(5, node.Size);
			Assert.Equal(new[] { 2, 4, 8 }, node.levels);
			Assert.Null(node.hidden);
			Assert.Same(container, node.sender);
			Assert.Equal("200", container.GetContainer("nested/parameters").GetProperty("GAME_REWARD_VIDEO"));
			// An unknown key yields null.
			Assert.Null(Core.Config.GetContainer("noSuchContainer"));
		}
	}
}
