using UnityEngine;

/// <summary>
/// One shot sound per weapon, indexed by WeaponTypes.
/// </summary>
public class StickmanSounds : MonoBehaviour
{
	[SerializeField]
	private AudioSource[] _weaponSounds;

	public void PlaySound(WeaponTypes weapon)
	{
		_weaponSounds[(int)weapon].Play();
	}
}
