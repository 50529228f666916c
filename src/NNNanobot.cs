/*
 * Holds one word creature's data and visual states. Start caches the body texture and scale.
 * makePopable swaps in a highlight texture, and after two seconds a coroutine restores both the
 * texture and the scale. convertNanoBotToWordOnly fades out the body and platform so only the word
 * is left.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NNNanobot : MonoBehaviour
{
	public bool hasDropped = false;

	public SoundClass soundClass;
	public PartOfSpeech partOfSpeech;
	public string title;
	public string baseTextureName;

	public GameObject Body;
	public GameObject Platform;
	public GameObject WordMesh;

	public NNWord nnWord;

	public bool isOnTop = true;

	public bool isPoppable = false;
	private string poppableAnimName;
	private static float poppableDuration = 2f;
	private Texture2D defaultTexture;
	public Texture2D popableTexture;
	private Vector3 startingScale;

	void Start()
	{
		defaultTexture = (Texture2D)transform.FindChild("Body").renderer.material.GetTexture("_MainTex");
		startingScale = transform.localScale;
	}

	public void setHasDropped()
	{
		hasDropped = true;
	}

	public void convertNanoBotToWordOnly(bool isImmediate = true)
	{
		WordMesh.transform.localPosition = Vector3.zero;

		float animTime = isImmediate ? 0f : 0.25f;

		iTween.FadeTo(Body, 0, animTime);
		iTween.FadeTo(Platform, 0, animTime);

		// The scale grows by 1.5 on x and z but by 0.75 on y, so (1,1,1) becomes (1.5,0.75,1.5);
		// calling this again multiplies it again.
		Vector3 newScale = transform.localScale;
		newScale *= 1.5f;
		newScale.y *= 0.5f;

		transform.localScale = newScale;

		BoxCollider nanoCollider = (BoxCollider)gameObject.GetComponent("BoxCollider");
		nanoCollider.size = new Vector3(0.6f, 0.2f, 0.1f);

		Vector3 newCenter = Vector3.zero;
		newCenter.y += 0.05f;
		nanoCollider.center = newCenter;

		gameObject.tag = "NanoAtom";
	}

	public void makePopable() {
		transform.FindChild("Body").renderer.material.SetTexture("_MainTex", popableTexture);
		isPoppable = true;

		poppableAnimName = string.Empty + Random.value + string.Empty + Random.value;
		iTween.ShakeScale(gameObject, Vector3.one, 0.5f);
		// Each call starts its own timer, so with overlapping calls the first timer to finish
		// clears isPoppable and restores the texture.
		StartCoroutine(makeUnpoppable());
	}

	private IEnumerator makeUnpoppable()
	{
		yield return new WaitForSeconds(poppableDuration);

		isPoppable = false;

		transform.FindChild("Body").renderer.material.SetTexture("_MainTex", defaultTexture);
		// Tweening back to the scale cached in Start undoes the shake, along with any other scale
		// change made since Start.
		iTween.ScaleTo(gameObject, startingScale, 0.25f);
	}

	public void setToDarkerColor()
	{
		setColor(Color.gray);
	}
	
	public void setToDefaultColor()
	{
		setColor(Color.white);
	}

	public void setToColorForGridPosition()
	{
		// Bots on the top row tween to white and the others to gray, over 0.25 seconds.
		if(isOnTop)
		{
			setToDefaultColor();
		}
		else
		{
			setToDarkerColor();
		}
	}

	public void setColor(Color newColor) {
		iTween.ColorTo(Body, newColor, 0.25f);
	}


}
