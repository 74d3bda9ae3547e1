public enum FoodTypes
{
	Apple,
	Burger,
	Meat
}
