/*
 * Checks the vocabulary parser in isolation. NNVocabularySet builds its words from a TextAsset,
 * and an NNVocabularySetAccessor pointed at it answers lookups by word title.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class VocabularyTests
{
	[Fact]
	public void BuildConfigObjects_ParsesWordsAndRelationshipFlags_AndTheAccessorAnswersFromThem()
	{
		NNVocabularySet vocabulary = new GameObject().AddComponent<NNVocabularySet>();
		// Entries are split by '*' lines. Each one opens with
		// WORD:title,part-of-speech,sound-class and is followed by title:flags lines for its
		// related words.
		vocabulary.buildConfigObjects(new TextAsset { text = "\nWORD:bot,n,stop\ngear:s,p\ntiny:c\n*\nWORD:gear,n,stop\nbot:m\n*\nWORD:tiny,a,nas\nbot:c\n" });
		NNVocabularySetAccessor access = new GameObject().AddComponent<NNVocabularySetAccessor>();
		access.dictionary = vocabulary;

		Assert.Equal(3, vocabulary.totalNNWords);
		NNWord tiny = access.createNNWordWithString("tiny");
		Assert.Equal(PartOfSpeech.Adjective, tiny.partOfSpeech);
		Assert.Equal(SoundClass.Nas, tiny.soundClass);
		NNWordRelationship[] related = access.getRelationshipWordsFor("bot");
		Assert.Equal("gear", related[0].title);
		// The flag letters do not map one to one: gear's 's,p' is expected to read back with s and
		// f set and p and c clear.
		Assert.True(related[0].s && related[0].f && !related[0].p && !related[0].c);
		Assert.Equal("tiny", related[1].title);
		Assert.Equal("c", related[1].getRelationshipType());
		Assert.Equal("m", access.getRelationshipWordsFor("gear")[0].getRelationshipType());
		// A word missing from the text gives null rather than throwing.
		Assert.Null(access.createNNWordWithString("orbit"));
	}
}
