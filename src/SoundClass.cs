/// <summary>
/// Five sound classes, numbered from Stop as 0 to App as 4.
/// </summary>
public enum SoundClass
{
	Stop,
	Fric,
	Vo,
	Nas,
	App
}
