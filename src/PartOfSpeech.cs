/// <summary>
/// Three word classes, numbered from Noun as 0 to Adjective as 2.
/// </summary>
public enum PartOfSpeech
{
	Noun,
	Verb,
	Adjective
}
