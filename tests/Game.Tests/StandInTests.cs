/*
 * Tests the path finder and a bTween move, each on the fresh setup TestGame gives. Filled tiles on
 * a 5x5 board must be walked around, and once they wall off the goal no path comes back. The move
 * is checked midway through game time and at its end callback.
 */
using System.Linq;
using Model;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace GameTests
{
	public class StandInTests : TestGame
	{
		static PathFind.Path FindPath(Game board, int fromX, int fromY, int toX, int toY)
		{
			// Every step costs one and every tile gets an estimate of zero.
			return PathFind.PathFind.FindPath(board.GameBoard[fromX, fromY], board.GameBoard[toX, toY], (a, b) => 1, t => 0);
		}

		[Fact]
		public void PathGoesAroundFilledTilesAndNoneWhenWalledIn()
		{
			var board = new Game(5, 5);
			// Filling x=2 at rows 1 to 3 leaves rows 0 and 4 as the only gaps, so the path must
			// use one of them.
			board.GameBoard[2, 1].Status = TileStatus.Filled;
			board.GameBoard[2, 2].Status = TileStatus.Filled;
			board.GameBoard[2, 3].Status = TileStatus.Filled;

			var path = FindPath(board, 0, 2, 4, 2);
			Assert.NotNull(path);
			var steps = path.Cast<Tile>().ToList();
			Assert.DoesNotContain(steps, t => t.Status == TileStatus.Filled);
			Assert.Contains(steps, t => t.X == 2 && (t.Y == 0 || t.Y == 4));

			// Filling both gaps closes column 2 completely, so the path finder returns null.
			board.GameBoard[2, 0].Status = TileStatus.Filled;
			board.GameBoard[2, 4].Status = TileStatus.Filled;
			Assert.Null(FindPath(board, 0, 2, 4, 2));
		}

		[Fact]
		public void ABTweenMoveReachesItsTargetInGameTimeAndReportsItsEnd()
		{
			new GameObject("tweens").AddComponent<bTween>();
			var mover = new GameObject("mover");
			GameObject ended = null;
			Engine.Frame();
			int id = bTween.instance.MoveTo(mover.transform, new Vector3(10f, 0f, 0f), 1f, true, bTween.eLoopType.None, Ease.Linear, false);
			bTween.instance.RegisterID(mover, id, (System.Action<GameObject>)(go => ended = go));

			// With linear easing over 1s, x should be near 5 after 0.5s; 0.5+0.6=1.1s passes the
			// end, so x is 10.
			Engine.Run(0.5f);
			Assert.InRange(mover.transform.localPosition.x, 4f, 6f);
			Assert.Null(ended);
			Engine.Run(0.6f);
			Assert.Equal(10f, mover.transform.localPosition.x, 3);
			Assert.Same(mover, ended);

			// A tween of no duration is at its end at once, and so is its end reported.
			ended = null;
			id = bTween.instance.MoveTo(mover.transform, new Vector3(20f, 0f, 0f), 0f, true, bTween.eLoopType.None, Ease.Linear, false);
			bTween.instance.RegisterID(mover, id, (System.Action<GameObject>)(go => ended = go));
			Assert.Equal(20f, mover.transform.localPosition.x, 3);
			Assert.Same(mover, ended);
		}
	}
}
