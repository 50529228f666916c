/*
 * Reads key:value lines: the first line that contains the key anywhere yields the text after its
 * first colon, up to any second colon, and no match yields an empty string.
 */
using UnityEngine;

public class NNTextSearchBase : MonoBehaviour
{
	protected string getValueForKey(string[] lines, string key)
	{
		string line = search(lines, key);
		
		string[] splitLine = line.Split( new char[]{':'} );
		
		if(splitLine.Length > 1) {
			return splitLine[1];
		}
		
		return string.Empty;
	}

	private string search(string[] stringArr, string searchTerm)
	{
		foreach(string str in stringArr)
		{
			if(str.Contains(searchTerm))
			{
				return str;
			}
		}
		
		return string.Empty;
	}
}
