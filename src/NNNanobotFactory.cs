/*
 * Builds nanobot creatures from vocabulary words. It instantiates the prefab at the origin, picks
 * a body texture from the word's stage, part of speech and sound class, and copies the word's data
 * onto the NNNanobot component and its text mesh.
 */
using UnityEngine;
using System.Collections;

public class NNNanobotFactory : MonoBehaviour
{
	public NNVocabularySetAccessor vocabAccess;

	public GameObject nanobotPrefab;

	public GameObject createRandomNanoBotNotIn(ArrayList existingWords)
	{
		// Picks a word uniformly from the loaded vocabulary through the accessor.
		NNWord randomWord = vocabAccess.createRandomNNWord();
		return createNanobotWithNNWord(randomWord);
	}

	public GameObject createNanobotWithString(string word)
	{
		// The word must exist in the vocabulary, because createNanobotWithNNWord reads fields of
		// the returned NNWord.
		NNWord newWord = vocabAccess.createNNWordWithString(word);
		return createNanobotWithNNWord(newWord);
	}
	
	public GameObject createNanobotWithNNWord(NNWord nnWord)
	{	
		GameObject nano = Instantiate(nanobotPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		
		GameObject body = nano.transform.FindChild("Body").gameObject;

		int resStage = NNConvenienceFuncs.getResStageFor(nnWord.title);
		// The path is built in three parts: for stage 2, a Verb with SoundClass.Fric gives
		// Nanos/Stage2/TriangleJagged, and unknown values fall back to Square and Normal.
		string resPath = "Nanos/Stage" + resStage + "/";

		switch(nnWord.partOfSpeech)
		{
		case PartOfSpeech.Noun:
			resPath += "Square";
			break;
		case PartOfSpeech.Verb:
			resPath += "Triangle";
			break;
		case PartOfSpeech.Adjective:
			resPath += "Circle";
			break;
		default:
			resPath += "Square";
			break;
		}
		
		switch(nnWord.soundClass)
		{
		case SoundClass.App:
			resPath +="Curly";
			break;
		case SoundClass.Stop:
			resPath +="Line";
			break;
		case SoundClass.Nas:
			resPath +="Dots";
			break;
		case SoundClass.Fric:
			resPath +="Jagged";
			break;
		case SoundClass.Vo:
			resPath +="Normal";
			break;
		default:
			resPath +="Normal";
			break;
		}

		// Stage 5 uses one shared texture whatever the shape or sound class.
		if(resStage == 5) {
			resPath = "Nanos/Stage5/All";
		}

		NNNanobot nnNano = (NNNanobot)nano.GetComponent("NNNanobot");
		nnNano.soundClass = nnWord.soundClass;
		nnNano.partOfSpeech = nnWord.partOfSpeech;
		nnNano.title = nnWord.title;
		
		Texture2D nanoShapePhotoTexture = Resources.Load(resPath, typeof(Texture2D)) as Texture2D;
		body.renderer.material.mainTexture = nanoShapePhotoTexture;
		nnNano.baseTextureName = resPath;
		
		GameObject child = nano.transform.FindChild("WordMesh").gameObject;
		TextMesh tm = (TextMesh) child.GetComponent("TextMesh");
		tm.text = nnWord.title;
		
		nano.name = nnWord.title + ":Kritter";	
		
		nnNano.nnWord = nnWord;
		
		return nano;
	}
}
