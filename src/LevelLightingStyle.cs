public enum LevelLightingStyle
{
	Day,
	Evening,
	Night
}
