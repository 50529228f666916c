/*
 * Turns the whole screen into an invisible button; any click advances NNSceneManager.currentComic
 * and loads the next scene prefab.
 */
using UnityEngine;

public class ScoreController : MonoBehaviour
{
	GUIStyle invisibleStyle = new GUIStyle();

	void OnGUI()
	{
		if(GUI.Button(new Rect(0, 0, Screen.width, Screen.height), string.Empty, invisibleStyle))
		{
			print("proceed from score");

			NNSceneManager.currentComic++;

			GameObject.Find("_GameManager").GetComponent<NNSceneManager>().loadNextScenePrefab();
		}
	}
}
