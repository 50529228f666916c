/*
 * A vocabulary word parsed from a comma-separated WORD value, with its part of speech, sound class
 * and relationships.
 */
using UnityEngine;

public class NNWord
{
	public string title;
	public PartOfSpeech partOfSpeech;
	public SoundClass soundClass;
	public string firstSound;

	public NNWordRelationship[] relationshipWords;
	public int totalRelationshipWords;

	public NNWord(string wordInfo)
	{
		// For example, run,v,stop gives title run, Verb and SoundClass.Stop; unknown codes fall
		// back to Noun and Stop, and missing parts leave the fields at their defaults.
		string[] wordInfoParts = wordInfo.Split( new char[]{','} );
		
		title = wordInfoParts[0];
		
		if(wordInfoParts.Length > 1)
		{
			switch(wordInfoParts[1])
			{
			case "n":
				partOfSpeech = PartOfSpeech.Noun;
				break;
			case "v":
				partOfSpeech = PartOfSpeech.Verb;
				break;
			case "a":
				partOfSpeech = PartOfSpeech.Adjective;
				break;
			default:
				partOfSpeech = PartOfSpeech.Noun;
				break;
			}
		}
		
		if(wordInfoParts.Length > 2)
		{
			switch(wordInfoParts[2])
			{
			case "stop":
				soundClass = SoundClass.Stop;
				break;
			case "fric":
				soundClass = SoundClass.Fric;
				break;
			case "vow":
				soundClass = SoundClass.Vo;
				break;
			case "nas":
				soundClass = SoundClass.Nas;
				break;
			case "approx":
				soundClass = SoundClass.App;
				break;
			default:
				soundClass = SoundClass.Stop;
				break;
			}
		}
	}

	public string prettyPrint()
	{
		// For a word run with a relationship walk flagged s and c, the output is "run (Verb, Stop,
		// )", a newline, two tabs, then "walk (sc), "; flags print in f, s, c, m order.
		string str = title + " (" + partOfSpeech + ", " + soundClass + ", " + firstSound +")\n" + "\t\t";
		
		if(relationshipWords == null)
			return str;
		
		foreach(NNWordRelationship wr in relationshipWords)
		{			
			if(wr.title != null)
			{
				str += wr.title + " (";
				
				if(wr.f)
					str += "f";
				
				if(wr.s)
					str += "s";
				
				if(wr.c)
					str += "c";
				
				if(wr.m)
					str += "m";
				
				str += "), ";
			}
		}
		
		return str;
	}

}
