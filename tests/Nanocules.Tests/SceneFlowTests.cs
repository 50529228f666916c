/*
 * Follows the scene flow after a round. Waiting long enough loses the game to the Score prefab,
 * and a click on the score scene advances to the next comic's Gameplay scene with a fresh score.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Losing to the score scene, and on to the next
public partial class GameTests
{
	[Fact]
	public void Lose_TwentyNanobotsInTheGrid_LoadTheScoreScene()
	{
		start();
		// 85 simulated seconds let the grid fill to the losing count.
		Player.wait(85);

		Assert.Null(GameObject.Find("Gameplay(Clone)"));
		Assert.NotNull(GameObject.Find("Score(Clone)"));
		Assert.Equal(NNGameplayController.GameState.lost, NNGameplayController.gameState);
	}

	[Fact]
	public void ScoreScene_AClickAnywhere_LoadsTheNextComicsGameplayScene()
	{
		start();
		GameObject.Find("_GameManager").GetComponent<NNSceneManager>().loadScoreScenePrefab();
		Player.wait(0.1f);
		// The comic index is read after the score scene loads, so the check can require a rise of
		// exactly one.
		int comic = NNSceneManager.currentComic;

		Player.click(500, 400);
		Player.wait(3.5f);

		Assert.Equal(comic + 1, NNSceneManager.currentComic);
		Assert.Null(GameObject.Find("Score(Clone)"));
		// game is fetched again so the later checks read the new scene's controller; Single fails
		// if more than one exists.
		game = Object.FindObjectsOfType<NNGameplayController>().Single();
		Assert.Equal(0, score);
		Assert.Single(game.gridControl.gridNanos);
	}
}
