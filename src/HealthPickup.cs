using UnityEngine;
using Vectrosity;

/// <summary>
/// Heals the player on contact and then tells the parent spawner to start its respawn delay.
/// </summary>
public class HealthPickup : MonoBehaviour 
{
	[SerializeField]
	private Animator 	_heart;

	void OnEnable ()
	{
	}

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	void OnTriggerEnter( Collider other )
	{
		if ( other.gameObject.tag == "Player" ) {
			Vector3 pos = transform.position;
			pos.y += 0.5f;
			GameFactory.CreatePickupEffect(pos);
			// Heals between 0.3 and 0.8 of full health, and the result is capped at 1.
			GameModel.AddHealth( Random.value * 0.5f + 0.3f );

			// Only the player's touch consumes the pickup.
			if ( transform.parent != null ) {
				HealthSpawner spawner = transform.parent.GetComponent<HealthSpawner>();
				if ( spawner != null ) {
					spawner.StartEmpty();
				}
			}
			gameObject.SetActive(false);
		}
	}

}
