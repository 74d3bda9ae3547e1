/// <summary>
/// Pistols and rifles fire single shots; the other categories fire continuously.
/// </summary>
public enum WeaponCategory
{
	Pistol,
	Rifle,
	MachineGun
}
