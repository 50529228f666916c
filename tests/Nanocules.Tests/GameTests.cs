using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The game, played through the player's scene and the stand-in's mouse: starting and dropping words
public partial class GameTests
{
	private NNGameplayController game;

	private static int score => int.Parse(GUI.drawn.First(text => text != ""));

	// Starts the game; with words, the random drops stop and these words drop instead, and land
	private void start(params string[] words)
	{
		Player.build(1);
		Player.wait(0.1f);
		game = Object.FindObjectsOfType<NNGameplayController>().Single();
		if(words.Length == 0)
			return;
		NNGameplayController.gameState = NNGameplayController.GameState.waiting;
		foreach(string word in words)
		{
			game.gridControl.addNanobot(game.nnFactory.createNanobotWithString(word));
		}
		Player.wait(2.2f);
	}

	private static GameObject nano(string title) => Object.FindObjectsOfType<NNNanobot>().First(b => b.title == title).gameObject;

	private static bool poppable(GameObject nano) => nano.GetComponent<NNNanobot>().isPoppable;

	private static void drag(GameObject nano, Vector3 to)
	{
		Vector3 from = Player.screenPosition(nano);
		Player.drag(from.x, from.y, to.x, to.y);
	}

	private static void click(GameObject nano)
	{
		Vector3 at = Player.screenPosition(nano);
		Player.click(at.x, at.y);
	}

	private static Vector3 nanocule = new Vector3(862, 384, 0);

	[Fact]
	public void Start_LoadsTheGameplaySceneAndVocabulary_ScoreZero()
	{
		start();

		Assert.NotNull(GameObject.Find("Gameplay(Clone)"));
		Assert.Equal(0, score);
		Assert.Equal(16, game.vocabAccess.dictionary.totalNNWords);
		foreach(NNWord word in game.vocabAccess.getWords())
		{
			Assert.All(word.relationshipWords.Where(r => r.title != null), r => Assert.NotNull(game.vocabAccess.createNNWordWithString(r.title)));
		}
	}

	[Fact]
	public void Drops_EveryFourSecondsIntoTheLowestRow_LandAndDarkenTheOnesBelow()
	{
		start();
		Player.wait(23.8f);

		Assert.Equal(6, game.gridControl.gridNanos.Count);
		GameObject[] nanos = game.gridControl.gridNanos.Cast<GameObject>().OrderBy(n => Player.screenPosition(n).y).ToArray();
		Assert.Equal(new double[] { 128, 256, 384, 512, 640 }, nanos.Take(5).Select(n => System.Math.Round(Player.screenPosition(n).x)).OrderBy(x => x));
		Assert.All(nanos.Take(5), n => Assert.Equal(155, Player.screenPosition(n).y, 0));
		Assert.Equal(315, Player.screenPosition(nanos[5]).y, 0);
		foreach(GameObject n in nanos)
		{
			NNNanobot bot = n.GetComponent<NNNanobot>();
			Assert.True(bot.hasDropped);
			Assert.Equal(bot.title + ":Kritter", n.name);
			Assert.Equal(bot.baseTextureName, bot.Body.renderer.material.mainTexture.name);
			bool below = Player.screenPosition(n).x == Player.screenPosition(nanos[5]).x && n != nanos[5];
			Assert.Equal(below ? Color.gray : Color.white, bot.Body.renderer.material.color);
		}
	}

	[Fact]
	public void Factory_TexturePathFollowsStagePartOfSpeechAndSoundClass()
	{
		start();
		foreach(string[] expected in new[] { new[] { "wire", "SquareCurly" }, new[] { "build", "TriangleLine" }, new[] { "melt", "TriangleDots" }, new[] { "shiny", "CircleJagged" }, new[] { "orbit", "TriangleNormal" } })
		{
			NNNanobot bot = game.nnFactory.createNanobotWithString(expected[0]).GetComponent<NNNanobot>();
			string path = "Nanos/Stage" + NNConvenienceFuncs.getResStageFor(expected[0]) + "/" + expected[1];
			Assert.Equal(path, bot.baseTextureName);
			Assert.Equal(path, bot.Body.renderer.material.mainTexture.name);
		}
		for(int i = 0; i < 5; i++)
		{
			NNConvenienceFuncs.upResStageFor("rapid");
		}
		Assert.Equal(5, NNConvenienceFuncs.getResStageFor("rapid"));
		Assert.Equal("Nanos/Stage5/All", game.nnFactory.createNanobotWithString("rapid").GetComponent<NNNanobot>().baseTextureName);
	}
}
