using System.Collections.Generic;

/// <summary>
/// Damage and maximum ammo of every weapon. Damage is what one shot of the player deals; enemies scale
/// it by frame time.
/// </summary>
public static class WeaponsModel
{
	public static Dictionary<WeaponTypes, float> WeaponsDamageDict;

	public static Dictionary<WeaponTypes, float> WeaponsMaxAmmoDict;

	/// <summary>
	/// Fills the dictionaries once. None has a maximum of 1, because the UI divides by it.
	/// </summary>
	public static void Init()
	{
		if (WeaponsDamageDict != null)
		{
			return;
		}
		WeaponsDamageDict = new Dictionary<WeaponTypes, float>
		{
			{ WeaponTypes.None, 0f },
			{ WeaponTypes.Pistol1, 0.6f },
			{ WeaponTypes.Pistol2, 0.8f },
			{ WeaponTypes.MachineGun, 0.3f },
			{ WeaponTypes.Sniper, 2f }
		};
		WeaponsMaxAmmoDict = new Dictionary<WeaponTypes, float>
		{
			{ WeaponTypes.None, 1f },
			{ WeaponTypes.Pistol1, 1f },
			{ WeaponTypes.Pistol2, 1f },
			{ WeaponTypes.MachineGun, 100f },
			{ WeaponTypes.Sniper, 10f }
		};
	}

	public static WeaponCategory GetWeaponsCategory(WeaponTypes weapon)
	{
		switch (weapon)
		{
		case WeaponTypes.Pistol1:
		case WeaponTypes.Pistol2:
			return WeaponCategory.Pistol;
		case WeaponTypes.Sniper:
			return WeaponCategory.Rifle;
		default:
			return WeaponCategory.MachineGun;
		}
	}
}
