public enum BloodType
{
	Red,
	Green
}
