/*
 * Parses the vocabulary text asset into NNWord objects at Start; blocks separated by asterisks
 * each describe one word, with a WORD line followed by relationship lines.
 */
using UnityEngine;

public class NNVocabularySet : NNTextSearchBase
{
	public TextAsset configTextFile;

	public NNWord[] words;

	public int totalNNWords;
	
	// Use this for initialization
	void Start()
	{
		buildConfigObjects(configTextFile);
	}

	public void buildConfigObjects(TextAsset configFile)
	{
		string fullText = configFile.text;

		string[] wordsSplitByAsterisk = fullText.Split( new char[]{'*'} );

		words = new NNWord[wordsSplitByAsterisk.Length];

		foreach(string individualWord in wordsSplitByAsterisk)
		{
			// A block "\nWORD:run,v,stop\nwalk:s,c\nfly:p\n" splits into an empty first item, the
			// WORD line, two relationship lines and an empty last item, so itemCount is 3.
			string[] items = individualWord.Split( new char[]{'\n'} );
			if(items.Length > 1)
			{
				NNWord newWord = new NNWord(getValueForKey(new string[]{items[1]}, "WORD"));
				
				int itemCount = items.Length - 2; // items.Length - 2 to discount word line + last empty line
				
				// A block with a single relationship line gets no relationships, which leaves
				// relationshipWords null.
				if(itemCount > 1)
				{
					newWord.relationshipWords = new NNWordRelationship[itemCount];
					for(int i = 0; i < itemCount; i++)
					{
						NNWordRelationship wr = new NNWordRelationship();
						string[] splitRelationship = items[i + 2].Split( new char[]{':'} );
						// A line without exactly one colon still adds an entry, with a null title
						// that prettyPrint skips.
						if(splitRelationship.Length == 2)
						{
							wr.title = splitRelationship[0];
							string[] attributes = splitRelationship[1].Split( new char[]{','} );
							foreach(string attribute in attributes)
							{
								switch(attribute)
								{
								// The letter p sets the f flag.
								case "p":
									wr.f = true;
									break;
								case "s":
									wr.s = true;
									break;
								case "c":
									wr.c = true;
									break;
								case "m":
									wr.m = true;
									break;
								}
							}
						}
						
						newWord.relationshipWords[newWord.totalRelationshipWords] = wr;
						newWord.totalRelationshipWords++;
					}
				}
				
				// words is sized by the block count, but blocks with fewer than two lines are
				// skipped, so only the first totalNNWords slots are filled.
				words[totalNNWords] = newWord;
				totalNNWords++;
			}
		}
	}
	
	public NNWord getNNWordWithTitle(string title)
	{
		for(int i = 0; i < totalNNWords; i++)
		{
			NNWord word = words[i];
			if(word.title == title)
			{
				return word;
			}
		}
		
		return null;
	}

	public void printWordRelationships()
	{
		foreach(NNWord w in words)
		{
			print(w.prettyPrint());
		}
	}
}
