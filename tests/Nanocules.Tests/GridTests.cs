using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

// Grabbing, combos between neighbours and popping, and the grid rules they rest on
public partial class GameTests
{
	[Fact]
	public void Grab_PressingALandedNanobot_PlaysTheGrabSound()
	{
		start();
		game.gridControl.addNanobot(game.nnFactory.createNanobotWithString("bot"));
		NNGameplayController.gameState = NNGameplayController.GameState.waiting;
		AudioSource grab = GameObject.Find("GrabCreature").audio;

		Player.wait(1);
		click(nano("bot"));
		Assert.Equal(0, grab.timesPlayed);

		Player.wait(1.2f);
		click(nano("bot"));
		Assert.Equal(1, grab.timesPlayed);
	}

	[Fact]
	public void Combo_DraggingOntoAMatchingNeighbour_ScoresMakesPoppableRaisesStageAndSnapsBack()
	{
		start("bot", "gear", "gear", "gear", "gear");
		GameObject bot = nano("bot");
		GameObject gear = (GameObject)game.gridControl.getNeighborNanosTo(bot)[0];
		int botStage = NNConvenienceFuncs.getResStageFor("bot"), gearStage = NNConvenienceFuncs.getResStageFor("gear");
		Vector3 home = bot.transform.localPosition;

		drag(bot, Player.screenPosition(gear));

		Assert.Equal(botStage * gearStage * 2, score);
		ArrayList popped = game.gridControl.getNeighborNanosTo(bot);
		popped.AddRange(game.gridControl.getNeighborNanosTo(gear));
		Assert.All(popped.Cast<GameObject>(), n => Assert.True(poppable(n)));
		Assert.Equal(System.Math.Min(botStage + 1, 5), NNConvenienceFuncs.getResStageFor("bot"));
		Assert.Equal("Nanos/Popable", bot.GetComponent<NNNanobot>().Body.renderer.material.mainTexture.name);
		Player.wait(0.5f);
		Assert.Equal(home.x, bot.transform.localPosition.x, 3);
		Assert.Equal(home.y, bot.transform.localPosition.y, 3);
	}

	[Fact]
	public void Pop_ClickingAPoppableNanobot_RemovesItScoresFiveAndTheColumnFalls()
	{
		start("gear", "gear", "gear", "gear", "gear", "gear");
		GameObject top = game.gridControl.gridNanos.Cast<GameObject>().First(n => game.gridControl.getGridCellContainingNano(n).y == 1);
		GameObject below = game.gridControl.getNeighborNanosTo(top).Cast<GameObject>().Single();
		drag(top, Player.screenPosition(below));
		Player.wait(0.6f);
		int before = score;

		click(below);
		Player.wait(0.6f);

		Assert.True(below == null);
		Assert.Equal(before + 5, score);
		Assert.Equal(0, game.gridControl.getGridCellContainingNano(top).y);
		Assert.Equal(155, Player.screenPosition(top).y, 0);
	}

	[Fact]
	public void Grid_OnlyTheTopOfAColumnIsOnTop_NeighboursStopAtTheEdges_ACoveredNanobotMovesOneAxisAtHalfSpeed()
	{
		start("gear", "gear", "gear", "gear", "gear", "gear");
		NNGridController grid = game.gridControl;
		GameObject top = grid.gridNanos.Cast<GameObject>().Single(n => grid.getGridCellContainingNano(n).y == 1);
		GameObject below = null;
		foreach(GameObject n in grid.gridNanos)
		{
			NNGridController.GridCell cell = grid.getGridCellContainingNano(n);
			bool under = cell.x == grid.getGridCellContainingNano(top).x && n != top;
			below = under ? n : below;
			Assert.Equal(!under, grid.isNanoOnTop(n));
			Assert.Equal(n == top ? 1 : (cell.x > 0 ? 1 : 0) + (cell.x < 4 ? 1 : 0) + (under ? 1 : 0), grid.getNeighborNanosTo(n).Count);
		}

		Vector3 home = below.transform.localPosition, from = Player.screenPosition(below);
		Player.drag(from.x, from.y, from.x + 60, from.y + 100);

		Assert.Equal(home.x, below.transform.localPosition.x, 3);
		Assert.Equal(home.y + 0.5f, below.transform.localPosition.y, 3);
	}

	[Fact]
	public void Combo_TextureOnlyScoresSingle_ShapeOnlyPopsNoMore_NoMatchOrNoNeighbourScoresNothing()
	{
		int stage = NNConvenienceFuncs.getResStageFor("bot");
		Assert.Equal((stage * NNConvenienceFuncs.getResStageFor("tiny"), true), dragBotOnto("tiny", 1));
		stage = NNConvenienceFuncs.getResStageFor("bot");
		Assert.Equal((stage * NNConvenienceFuncs.getResStageFor("atom"), true), dragBotOnto("atom", 1));
		Assert.Equal(2, game.gridControl.gridNanos.Cast<GameObject>().Count(poppable));
		Assert.Equal((0, false), dragBotOnto("orbit", 1));
		Assert.Equal((0, false), dragBotOnto("gear", 2));
	}

	// Drags bot onto a word that many cells away: the score, and whether bot became poppable
	private (int, bool) dragBotOnto(string other, int cellsAway)
	{
		start("bot", other, other, other, other);
		GameObject bot = nano("bot");
		float x = Player.screenPosition(bot).x;
		GameObject target = game.gridControl.gridNanos.Cast<GameObject>().First(n => Mathf.Abs(Mathf.Abs(Player.screenPosition(n).x - x) - 128 * cellsAway) < 1);
		drag(bot, Player.screenPosition(target));
		return (score, poppable(bot));
	}
}
