using UnityEngine;

public class FoodPickup : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "Player")
		{
				Vector3 pickupPos = transform.position;
				pickupPos.y+=0.5f;
			GameFactory.CreatePickupEffect(pickupPos);
			
			// Gain is 0.4 to 0.8; whatever would push Food above 1 becomes health. For example,
			// Food 0.9 plus 0.5 gives 0.4 health.
			float foodIncrement = 0.4f + UnityEngine.Random.value*0.4f;
			
			float overflow = (GameModel.Food+foodIncrement) -1f;
			// Food gets an extra 0.1 beyond the increment used for the overflow.
			GameModel.Food+=foodIncrement+0.1f;
			
			if(overflow > 0)
			{
				GameModel.AddHealth(overflow);
			}
			
			GameModel.LogFlurryEvent("Pickup Food");
			Destroy(this.gameObject);
			
			// Only the player's pickup starts the spawner's empty timer.
			if(transform.parent != null)
			{
				FoodSpawner fs = transform.parent.GetComponent<FoodSpawner>();
				if(fs != null)
				{
					fs.StartEmpty();
				}
			}
		}
	}
}
