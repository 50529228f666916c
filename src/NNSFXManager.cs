/*
 * Plays a named sound after an optional delay, using the NNSFXManager on the _GameManager object
 * to run the coroutine.
 */
using UnityEngine;
using System.Collections;

public class NNSFXManager : MonoBehaviour
{
	public static void playSFX(SFXType type, float delay = 0, float volume = 1)
	{
		GameObject.Find("_GameManager").GetComponent<NNSFXManager>().StartCoroutine(playSFXCoroutine(type, delay, volume));
	}
	
	public enum SFXType
	{
		Thud,
		Warble,
		CombineNeg,
		CombinePos,
		GrabCreature,
		GrabWord,
		Connected,
		CantConnect,
		DragAbort,
		MouseClick
	}
	
	private static GameObject[] sfxObjects;
	
	private static IEnumerator playSFXCoroutine(SFXType type, float delay, float volume)
	{
		yield return new WaitForSeconds(delay);
		
		// hack, but i get a null errors sometimes and don't know why
		string objectName = System.Enum.GetNames(typeof(SFXType))[(int)type];
		GameObject sfxObj = GameObject.Find(objectName);
		
		sfxObj.audio.volume = volume;
		sfxObj.audio.Play();
	}
	
}
