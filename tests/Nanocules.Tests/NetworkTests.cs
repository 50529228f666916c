/*
 * Plays the nanocule through the shared GameTests helpers. Each test starts a game with given
 * words, drags nanobots onto the nanocule or onto each other, and then checks the controller's
 * nanoculeBots list, how bots are parented to nodes, the NNLineRenderer connections and which
 * scene clones exist.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The nanocule: its first word, joining related words, network word combos and the win
public partial class GameTests
{
	[Fact]
	public void FirstNanocule_DroppingANanobotOnTheNanocule_MakesItTheCentreNetworkWord()
	{
		start("bot");
		GameObject bot = nano("bot");

		drag(bot, nanocule);

		Assert.Equal(bot, game.nanoculeController.nanoculeBots[0]);
		// The first word is parented to node index 4, and the next test expects a joined word on
		// index 3 or 5 beside it.
		Assert.Equal(game.nanoculeController.nanoculeNodes[4].transform, bot.transform.parent);
		Assert.Equal("NanoAtom", bot.tag);
		// Once dropped, the bot must no longer be counted among the grid's nanobots.
		Assert.Empty(game.gridControl.gridNanos);
	}

	[Fact]
	public void Joining_AListedWordJoinsTheNearestNodeWithARedLine_AnUnlistedOneSnapsBack()
	{
		start("bot", "gear", "orbit");
		GameObject bot = nano("bot"), gear = nano("gear"), orbit = nano("orbit");
		drag(bot, nanocule);

		// orbit is dropped before gear, yet it stays in the grid while gear joins, so dropping
		// first does not decide membership.
		drag(orbit, nanocule);
		drag(gear, nanocule);

		Assert.Contains(orbit, game.gridControl.gridNanos.Cast<GameObject>());
		Assert.Equal(new object[] { bot, gear }, game.nanoculeController.nanoculeBots.Cast<object>());
		Assert.Contains(gear.transform.parent.gameObject, new[] { game.nanoculeController.nanoculeNodes[3], game.nanoculeController.nanoculeNodes[5] });
		NNLineRenderer lines = Camera.main.GetComponent<NNLineRenderer>();
		Assert.Equal(1, lines.totalConnections);
		// The single red connection runs from the newly joined word to the centre word.
		Assert.Equal((gear.transform, bot.transform, Color.red), (lines.lineStarts[0], lines.lineEnds[0], lines.colors[0]));
	}

	[Fact]
	public void NetworkWord_PressLightsUpRelatedWords_DragOntoAListingWordPopsRowsAndDrawsALine()
	{
		start("bot", "gear", "tiny", "tiny", "tiny");
		GameObject bot = nano("bot"), gear = nano("gear");
		drag(bot, nanocule);
		drag(gear, nanocule);
		Player.wait(1);

		click(bot);
		Player.wait(0.3f);
		// After a 0.3 second wait, every grid nanobot body is expected to show cyan.
		Assert.All(game.gridControl.gridNanos.Cast<GameObject>(), n => Assert.Equal(Color.cyan, n.GetComponent<NNNanobot>().Body.renderer.material.color));

		drag(bot, Player.screenPosition(gear));
		Assert.All(game.gridControl.gridNanos.Cast<GameObject>(), n => Assert.True(poppable(n)));
		// A second drag onto gear, so two yellow bot-to-gear lines are expected, one per drag.
		drag(bot, Player.screenPosition(gear));
		NNLineRenderer lines = Camera.main.GetComponent<NNLineRenderer>();
		Assert.Equal(2, Enumerable.Range(0, lines.totalConnections).Count(i => lines.colors[i].Equals(Color.yellow) && lines.lineStarts[i] == bot.transform && lines.lineEnds[i] == gear.transform));

		drag(bot, Player.screenPosition(bot) + new Vector3(0, 10, 0));
		Assert.Null(GameObject.Find("New Game Object"));
		// Dropping 10 units up onto nothing must leave no stray unnamed object and keep three
		// complete connections: the red join plus the two yellow lines.
		Assert.Equal(3, Enumerable.Range(0, lines.totalConnections).Count(i => lines.lineStarts[i] != null && lines.lineEnds[i] != null));
	}

	[Fact]
	public void Win_FiveWordsInTheNanocule_LoadTheEndSceneTwoSecondsLater()
	{
		start("bot", "gear", "build", "tiny", "wire");
		foreach(string word in new[] { "bot", "gear", "build", "tiny", "wire" })
		{
			drag(nano(word), nanocule);
		}

		Assert.Equal(5, game.nanoculeController.nanoculeBots.Count);
		// The checks at 1.5 s and 2.1 s bracket the two second delay before Gameplay is replaced
		// by End.
		Player.wait(1.5f);
		Assert.NotNull(GameObject.Find("Gameplay(Clone)"));
		Player.wait(0.6f);
		Assert.Null(GameObject.Find("Gameplay(Clone)"));
		Assert.NotNull(GameObject.Find("End(Clone)"));
	}
}
