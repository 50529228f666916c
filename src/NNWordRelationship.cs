/*
 * One related word with flag letters; getRelationshipType reports the first flag set in c, f, m,
 * s, p order, or an empty string if none is set.
 */
using UnityEngine;

public class NNWordRelationship
{
	public string title;
	public bool c;
	public bool f;
	public bool m;
	public bool s;
	public bool p;

	public string getRelationshipType()
	{
		if(c)
			return "c";
		
		if(f)
			return "f";
		
		if(m)
			return "m";
		
		if(s)
			return "s";
		
		if(p)
			return "p";
		
		return string.Empty;
	}
}
