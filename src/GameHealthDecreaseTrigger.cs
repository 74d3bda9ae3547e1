using UnityEngine;

public class GameHealthDecreaseTrigger : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player")
		{
			// Damage equals elapsed frame time, so contact costs 1 health per second of standing
			// in the trigger.
			GameModel.DecreaseHealthByAttack(Time.deltaTime);	
		}
	}
	
	void OnTriggerStay(Collider other)
	{
		if(other.tag == "Player")
		{
			GameModel.DecreaseHealthByAttack(Time.deltaTime);
		}
	}
}
