/*
 * Keeps one health pickup on a respawn cycle. Update runs whichever action is current. While the
 * pickup is out, ActionHealth does nothing; after HealthPickup calls StartEmpty, ActionEmpty
 * counts a random delay down and then shows the pickup again.
 */
using System;
using UnityEngine;
using Vectrosity;

public class HealthSpawner : MonoBehaviour 
{
	private Action _action;
	private float _timer;

	[SerializeField]
	private GameObject _health;

	/// <summary>
	/// Sets _action before the first Update, which calls it without a null check.
	/// </summary>
	void Start () 
	{
		StartHealth();
	}
	
	// Update is called once per frame
	void Update () 
	{
		_action();
	}

	/// <summary>
	/// The delay comes from the integer overload of Random.Range, so it is a whole number from 10
	/// to 49 seconds.
	/// </summary>
	public void StartEmpty() {
		NextTimer();
		_action = ActionEmpty;
        NextTimer();
	}

	private void StartHealth() {
		_action = ActionHealth;
		_health.SetActive(true);
	}

	private void ActionEmpty() {
		_timer -= Time.deltaTime;
		if ( _timer < 0 ) {
			StartHealth();
		}
	}

	private void ActionHealth() {

	}
	
	private void NextTimer() {
		_timer = UnityEngine.Random.Range(10, 50);
	}
}
