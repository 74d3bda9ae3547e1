public enum WeaponTypes
{
	None,
	Pistol1,
	Pistol2,
	MachineGun,
	Sniper
}
