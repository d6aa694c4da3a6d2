using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace GameTests
{
	public class LibraryStandInTests : TestGame
	{
		class Receiver : MonoBehaviour
		{
			public int stage;

			IEnumerator Arrived()
			{
				stage = 1;
				yield return null;
				stage = 2;
			}
		}

		[Fact]
		public void ITweenMovesAlongThePathAndSendsOnComplete()
		{
			var mover = new GameObject("mover");
			var receiver = new GameObject("receiver").AddComponent<Receiver>();
			iTween.MoveTo(mover, iTween.Hash(
				"path", new[] { new Vector3(1f, 0f, 0f), new Vector3(1f, 2f, 0f) },
				"time", 1f,
				"easetype", iTween.EaseType.linear,
				"oncomplete", "Arrived",
				"oncompletetarget", receiver.gameObject));

			Engine.Run(0.5f);
			Assert.True(Vector3.Distance(new Vector3(1f, 0.5f, 0f), mover.transform.position) < 0.01f);
			Assert.Equal(0, receiver.stage);

			Engine.Run(0.5f);
			Assert.True(Vector3.Distance(new Vector3(1f, 2f, 0f), mover.transform.position) < 0.001f);
			Assert.Equal(1, receiver.stage);
			Assert.Null(mover.GetComponent<iTween>());

			Engine.Run(0.1f);
			Assert.Equal(2, receiver.stage);
		}

		[Fact]
		public void LeanTweenValueReportsRisingValuesThenCompletes()
		{
			var values = new List<float>();
			bool completed = false;
			LeanTween.value(new GameObject("fader"), v => values.Add(v), 0f, 1f, 0.5f).setOnComplete(() => completed = true);

			Engine.Run(0.25f);
			Assert.False(completed);
			Assert.InRange(values.Last(), 0.45f, 0.55f);

			Engine.Run(0.25f);
			Assert.True(completed);
			Assert.Equal(1f, values.Last(), 3);
			Assert.Equal(values.OrderBy(v => v), values);
		}

		[Fact]
		public void CloudSaveKeepsAValueAcrossARestart()
		{
			new PM.CloudSave();
			PM.CloudSave.SetInt("BlockLockBestScore", 120);
			Engine.Quit();

			int loads = 0;
			Action loaded = () => loads++;
			PM.CloudSave.LoadCompleteHandler += loaded;
			new PM.CloudSave();
			PM.CloudSave.Synchronize();
			PM.CloudSave.LoadCompleteHandler -= loaded;

			Assert.Equal(1, loads);
			Assert.Equal(120, PM.CloudSave.GetInt("BlockLockBestScore"));
			Assert.Equal(7, PM.CloudSave.GetInt("Missing", 7));
		}
	}
}
