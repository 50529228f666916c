/*
 * Shows one scene object at a time: every load destroys the object it made last, then instantiates
 * the given prefab. Start and loadNextScenePrefab pick from scenePrefabs by the static
 * currentComic modulo their count, so currentComic 4 with 3 prefabs picks index 1.
 */
using UnityEngine;

public class NNSceneManager : MonoBehaviour
{
	public static int currentComic = 0;

	public GameObject[] scenePrefabs;
	public GameObject scoreScenePrefab;
	public GameObject endScenePrefab;

	private GameObject currentScene;

	void Start()
	{
		loadNextScenePrefab();
	}

	public void loadNextScenePrefab()
	{
		loadScenePrefab(scenePrefabs[currentComic % scenePrefabs.Length]);
	}

	public void loadScoreScenePrefab()
	{
		loadScenePrefab(scoreScenePrefab);
	}

	public void loadEndScenePrefab()
	{
		loadScenePrefab(endScenePrefab);
	}

	private void loadScenePrefab(GameObject scenePrefab)
	{
		if(currentScene != null)
		{
			Destroy(currentScene);
		}

		currentScene = Instantiate(scenePrefab) as GameObject;
	}
}
