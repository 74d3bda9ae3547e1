/*
 * Keeps the scene populated with enemies around the player. StartSpawn sets up the list, schedules
 * an initial burst of 20 spawns close to the player and a one-off list cleanup, and Update then
 * spawns more over time. Each spawn picks one of the serialized positions whose distance to the
 * player lies in the current band, and creates a zombie or another enemy there.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
	private float _timer;

	[SerializeField]
	private Transform[] _positions;

	[SerializeField]
	private Camera _camera;

	[SerializeField]
	private Transform _pointToSpawn;

	private int _spawnTries;

	private float _minDistCurrent;

	private float _maxDistCurrent;

	private float _lastDist;

	private float _minDistStart = 10f;

	private float _maxDistStart = 80f;

	private float _minDistNormal = 80f;

	private float _maxDistNormal = 160f;
	
	public void StartSpawn()
	{
		_minDistCurrent = _minDistStart;
		_maxDistCurrent = _maxDistStart;
		// Update reads EnemiesList every frame, so StartSpawn creates the list when it is still
		// null.
		if (GameModel.EnemiesList == null)
		{
			GameModel.EnemiesList = new List<EnemyBase>();
		}
		Invoke("SpawnOnStart", 0.01f);
		Invoke("CleanList", 1f + Random.value);
	}

	private void CleanList()
	{
		GameModel.CleanEnemiesList();
	}

	private void SpawnOnStart()
	{
		if (GameModel.IsEasyMode)
		{
			if (GameModel.ZombiesKilled > 13)
			{
				for (int i = 0; i < 20; i++)
				{
					SpawnEnemy();
				}
			}
		}
		else
		{
			for (int j = 0; j < 20; j++)
			{
				SpawnEnemy();
			}
		}
		// After the burst, later spawns use the farther 80–160 band instead of 10–80.
		_minDistCurrent = _minDistNormal;
		_maxDistCurrent = _maxDistNormal;
	}

	private void Update()
	{
		_timer -= Time.deltaTime;
		// Below 10 enemies a spawn happens every frame regardless of the timer; from 10 up to 30
		// they wait for it.
		if ((_timer < 0f && GameModel.EnemiesList.Count < 30) || GameModel.EnemiesList.Count < 10)
		{
			SpawnEnemy();
		}
	}

	private void NextTimer()
	{
		// Random.Range with ints gives 1 or 2; minus Kills and clamped at 1, so any kill makes the
		// delay 1 second, e.g. 2 − 3 = −1 becomes 1.
		_timer = Random.Range(1, 3) - GameModel.Kills;
		if (_timer < 1f)
		{
			_timer = 1f;
		}
	}

	private void SpawnEnemy()
	{
		NextTimer();
		_spawnTries = 0;
		GeneratePoint();
		GameObject enemy;
		// 70% of spawns are zombies, 30% the other enemy.
		if (Random.value < 0.7f)
		{
			enemy = GameFactory.CreateEnemyZombie(_pointToSpawn.position);
		}
		else
		{
			enemy = GameFactory.CreateEnemy(_pointToSpawn.position);
		}
		GameModel.EnemyIndex++;
		enemy.name = enemy.name + "Index " + GameModel.EnemyIndex + " lastDist = " + _lastDist;
	}

	private void GeneratePoint()
	{
		// Tries random positions recursively up to 15 times; if none falls inside the band,
		// _pointToSpawn keeps its previous value and the timer is set to 1 second, overriding
		// NextTimer.
		_spawnTries++;
		int index = Random.Range(0, _positions.Length);
		float dist = Vector3.Distance(_positions[index].position, GameModel.Player.transform.position);
		if (dist > _minDistCurrent && dist < _maxDistCurrent)
		{
			_pointToSpawn = _positions[index];
			_lastDist = dist;
		}
		else if (_spawnTries < 15)
		{
			GeneratePoint();
		}
		else
		{
			_timer = 1f;
		}
	}
}
