/*
 * Answers vocabulary queries against one NNVocabularySet and returns its stored NNWord instances.
 */
using UnityEngine;

public class NNVocabularySetAccessor : MonoBehaviour
{
	public NNVocabularySet dictionary;
	
	public NNWord createRandomNNWord()
	{
		// Integer Random.Range excludes its upper bound, so the index stays within the filled
		// slots; a duplicated title resolves to its first entry.
		int randomIndex = Random.Range(0, dictionary.totalNNWords);
		
		string randomTitle = dictionary.words[randomIndex].title;
		
		return createNNWordWithString(randomTitle);
	}
	
	public NNWord createNNWordWithString(string word)
	{
		return dictionary.getNNWordWithTitle(word);
	}
	
	public NNWordRelationship[] getRelationshipWordsFor(string word)
	{
		foreach(NNWord w in dictionary.words)
		{
			if(w.title == word)
			{
				return w.relationshipWords;
			}
		}
		
		return null;
	}
	
	public NNWord[] getWords()
	{
		return dictionary.words;
	}
}
