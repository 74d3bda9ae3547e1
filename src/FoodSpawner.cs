/*
 * Keeps one food pickup at its position. It spawns a pickup of a random FoodTypes value as a
 * child, then idles until that pickup calls StartEmpty. After that it waits out a timer and
 * respawns only once the player is more than 120 units away.
 */
using System;
using UnityEngine;


public class FoodSpawner : MonoBehaviour {

	private System.Action _action;
	
	float _timer;
	// Use this for initialization
	void Start () {
		StartFood();
	}
	
	// Update is called once per frame
	void Update () {
	
		_action();
	}
	
	public void StartEmpty()
	{
		NextTimer();
		_action = ActionEmpty;
		
		NextTimer();
	}
	
	private void StartFood()
	{
		_action = ActionFood;
		
		
		var values = Enum.GetValues(typeof(FoodTypes));
		FoodTypes type = (FoodTypes)values.GetValue(UnityEngine.Random.Range(0, values.Length));
	
		GameObject go = GameFactory.CreateFoodPickup(type,transform.position);
		GameFactory.CreatePickupSpawnEffect(transform.position);
		go.transform.parent = transform;
		
	}
	
	private void ActionEmpty()
	{
		_timer-=Time.deltaTime;
		if(GameModel.Player != null && _timer <0)
		{
			if(Vector3.Distance(transform.position,GameModel.Player.transform.position)>120)
			{		
				StartFood();			
			}
		}
	}
	
	private void ActionFood()
	{
		
	}
	
	private void NextTimer()
	{
		// Uses the integer overload, so the wait is a whole number of seconds from 10 to 49.
		_timer = UnityEngine.Random.Range(10,50);
	}
}
