using UnityEngine;

/// <summary>
/// A floating weapon: the player who touches it takes it up with full ammo.
/// </summary>
public class WeaponPickup : MonoBehaviour
{
	[SerializeField]
	private WeaponTypes _weapon;

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Player")
		{
			Vector3 pos = transform.position;
			pos.y += 0.5f;
			GameFactory.CreatePickupEffect(pos);
			GameModel.ActiveWeapon = _weapon;
			GameModel.CollectWeaponInvoke(_weapon);
			Destroy(gameObject);
		}
	}
}
