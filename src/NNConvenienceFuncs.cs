using System.Collections.Generic;
using UnityEngine;

public class NNConvenienceFuncs
{
	// design pixels to world units
	public const float kScreenScale = 0.01f;
	public const float kTouchScale = 1f;

	// Nanos/Stage5/All is the last art
	private const int kLastResStage = 5;

	private static Dictionary<string, int> resStages = new Dictionary<string, int>();

	public static int getResStageFor(string word)
	{
		int stage;
		return resStages.TryGetValue(word, out stage) ? stage : 1;
	}

	public static void upResStageFor(string word)
	{
		resStages[word] = System.Math.Min(getResStageFor(word) + 1, kLastResStage);
	}

	// white and gray mean "default" and "darker", so no relationship takes them
	public static Color getColorForRelationships(bool c, bool f, bool s, bool m)
	{
		if(c)
			return Color.cyan;

		if(f)
			return Color.magenta;

		if(s)
			return Color.yellow;

		if(m)
			return Color.green;

		return Color.blue;
	}
}
