// Does the host's part of the Unity editor and engine, which are not rebuilt here: builds the scene the editor would
// hold, runs the frames, plays typed mouse commands (screen pixels, origin bottom-left) and prints the screen as text.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Player
{
	public static void Main(string[] args)
	{
		build(args.Length > 0 ? int.Parse(args[0]) : Environment.TickCount);
		for(string line = Console.ReadLine(); line != null; line = Console.ReadLine())
		{
			play(line);
		}
	}

	// The scene: camera, game manager, sounds, and the gameplay, score, end and nanobot prefabs
	public static void build(int seed)
	{
		Engine.reset();
		UnityEngine.Random.seed = seed;
		Screen.SetResolution(1024, 768, false);

		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>().orthographicSize = 3.84f;
		camera.AddComponent<NNLineRenderer>();

		foreach(string sound in Enum.GetNames(typeof(NNSFXManager.SFXType)))
		{
			new GameObject(sound).AddComponent<AudioSource>();
		}

		GameObject nanobot = prefab("Nanobot", null);
		nanobot.tag = "Nano";
		nanobot.AddComponent<BoxCollider>();
		NNNanobot bot = nanobot.AddComponent<NNNanobot>();
		bot.Body = prefab("Body", nanobot);
		bot.Body.AddComponent<Renderer>();
		bot.Platform = prefab("Platform", nanobot);
		bot.Platform.AddComponent<Renderer>();
		bot.WordMesh = prefab("WordMesh", nanobot);
		bot.WordMesh.AddComponent<TextMesh>();
		bot.popableTexture = (Texture2D)Resources.Load("Nanos/Popable", typeof(Texture2D));

		GameObject gameplay = prefab("Gameplay", null);
		NNGameplayController game = gameplay.AddComponent<NNGameplayController>();
		game.scoreStyle = new GUIStyle();
		game.gridControl = prefab("Grid", gameplay).AddComponent<NNGridController>();
		GameObject nanocule = prefab("Nanocule", gameplay);
		nanocule.transform.position = new Vector3(3.5f, 0, 0);
		game.nanoculeController = nanocule.AddComponent<NNNanoculeController>();
		game.nanoculeController.nanoculeNodes = new GameObject[9];
		for(int i = 0; i < 9; i++)
		{
			game.nanoculeController.nanoculeNodes[i] = prefab("Node" + i, nanocule);
			game.nanoculeController.nanoculeNodes[i].transform.localPosition = new Vector3(0, -2.4f + 0.6f * i, 0);
		}
		NNVocabularySet vocabulary = gameplay.AddComponent<NNVocabularySet>();
		vocabulary.configTextFile = (TextAsset)Resources.Load("Vocabulary", typeof(TextAsset));
		game.vocabAccess = gameplay.AddComponent<NNVocabularySetAccessor>();
		game.vocabAccess.dictionary = vocabulary;
		game.nnFactory = gameplay.AddComponent<NNNanobotFactory>();
		game.nnFactory.vocabAccess = game.vocabAccess;
		game.nnFactory.nanobotPrefab = nanobot;

		GameObject score = prefab("Score", null);
		score.AddComponent<ScoreController>();

		GameObject manager = new GameObject("_GameManager");
		manager.AddComponent<NNSFXManager>();
		NNSceneManager scenes = manager.AddComponent<NNSceneManager>();
		scenes.scenePrefabs = new GameObject[] { gameplay };
		scenes.scoreScenePrefab = score;
		scenes.endScenePrefab = prefab("End", null);
	}

	// A prefab is an inactive root: a template that is only ever cloned
	private static GameObject prefab(string name, GameObject parent)
	{
		GameObject o = new GameObject(name);
		if(parent == null)
			o.SetActive(false);
		else
			o.transform.parent = parent.transform;
		return o;
	}

	public static void play(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float[] n = new float[words.Length];
		for(int i = 1; i < words.Length; i++)
		{
			if(!float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out n[i - 1]))
				words[0] = "?";
		}
		switch(words.Length == 0 ? "" : words[0] + " " + (words.Length - 1))
		{
		case "":
			break;
		case "click 2":
			click(n[0], n[1]);
			break;
		case "drag 4":
			drag(n[0], n[1], n[2], n[3]);
			break;
		case "wait 1":
			wait(n[0]);
			break;
		case "show 0":
			show();
			break;
		default:
			Console.WriteLine("unknown command: " + line + " (click X Y, drag X1 Y1 X2 Y2, wait S, show)");
			break;
		}
	}

	private static void frame(float x, float y, bool held)
	{
		Input.setMouse(new Vector3(x, y, 0), held);
		Engine.step();
	}

	public static void click(float x, float y)
	{
		frame(x, y, true);
		frame(x, y, false);
	}

	// Press, move in a few steps, release
	public static void drag(float x1, float y1, float x2, float y2)
	{
		for(int i = 0; i <= 5; i++)
		{
			frame(x1 + (x2 - x1) * i / 5, y1 + (y2 - y1) * i / 5, true);
		}
		frame(x2, y2, false);
	}

	public static void wait(float seconds)
	{
		for(int i = 0; i < Math.Round(seconds / Time.deltaTime); i++)
		{
			frame(Input.mousePosition.x, Input.mousePosition.y, false);
		}
	}

	public static Vector3 screenPosition(GameObject o) => Camera.main.WorldToScreenPoint(o.transform.position);

	public static void show()
	{
		foreach(Transform root in Object.FindObjectsOfType<Transform>().Where(t => t.parent == null && t.name.EndsWith("(Clone)")))
		{
			Console.WriteLine("scene: " + root.name);
		}
		foreach(string text in GUI.drawn.Where(t => t != ""))
		{
			Console.WriteLine("score: " + text);
		}
		foreach(NNNanobot bot in Object.FindObjectsOfType<NNNanobot>())
		{
			Vector3 p = screenPosition(bot.gameObject);
			Material body = bot.Body.renderer.material;
			Console.WriteLine("word {0} {1} at ({2:0}, {3:0}) {4} {5}{6}", bot.name, bot.gameObject.tag, p.x, p.y, body.mainTexture?.name, body.color, bot.isPoppable ? " poppable" : "");
		}
		NNLineRenderer lines = Camera.main.GetComponent<NNLineRenderer>();
		for(int i = 0; i < lines.totalConnections; i++)
		{
			if(lines.lineStarts[i] != null && lines.lineEnds[i] != null)
				Console.WriteLine("line {0} - {1} {2}", lines.lineStarts[i].name, lines.lineEnds[i].name, lines.colors[i]);
		}
	}
}
