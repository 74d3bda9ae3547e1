using UnityEngine;

/// <summary>
/// Shows a stickman's weapon and its firing effect. Both arrays are indexed by WeaponTypes.
/// </summary>
public class StickmanWeaponsView : MonoBehaviour
{
	[SerializeField]
	private GameObject[] _weapons;

	[SerializeField]
	private GameObject[] _firingEffects;

	private bool _isFiring;

	public void SetWeapon(WeaponTypes weapon)
	{
		for (int i = 0; i < _weapons.Length; i++)
		{
			_weapons[i].SetActive(i == (int)weapon);
		}
	}

	public void SetWeaponFiring(bool isFiring, bool forceAssign, WeaponTypes weapon)
	{
		if (isFiring == _isFiring && !forceAssign)
		{
			return;
		}
		_isFiring = isFiring;
		for (int i = 0; i < _firingEffects.Length; i++)
		{
			_firingEffects[i].SetActive(isFiring && i == (int)weapon);
		}
	}
}
