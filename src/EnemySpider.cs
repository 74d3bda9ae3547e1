/*
 * Drives a ranged spider enemy with a small state machine: _action holds ActionFollow, ActionIdle
 * or ActionShoot, OnUpdate runs it each frame, and the Start methods switch state and animation.
 * Init, run shortly after start, registers the spider in GameModel, sets 3 health, aims at the
 * player and picks a random firing range between the serialized bounds. Sight is checked by a
 * raycast and tracked as continuous seconds in _timeSeeingPlayer, which decides when it stops to
 * fire. On death it spawns a ragdoll, reports player kills and leaves the enemy list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class EnemySpider : EnemyBase
{
	[SerializeField]
	private NavMeshAgent _agent;

	private float _playerRadiusShoot;

	private float _timeSeeingPlayer;

	[SerializeField]
	private Animation _characterAnimation;

	private const string SHOOT = "Shoot";

	private const string WALK = "Walk";

	private const string IDLE = "Idle";

	private const string JUMP_START = "JumpStart";

	private Action _action;

	private bool _canSeePlayer;

	private float _lastImpactTime;

	[SerializeField]
	private StickmanSounds _sounds;

	[SerializeField]
	private Transform _lavaBallPos;

	[SerializeField]
	private float _attackDistMin;

	[SerializeField]
	private float _attackDistMax;
	
	public override void OnStart()
	{
		_characterAnimation[WALK].speed = 0.5f;
		// Random size between 1 and 1.4 times.
		float scale = UnityEngine.Random.value * 0.4f + 1f;
		transform.localScale = Vector3.one * scale;
		Invoke("Init", 0.01f);
	}

	private void Init()
	{
		GameModel.AddEnemy(this);
		_health = 3f;
		if (GameModel.Player == null)
		{
			StartIdle();
			return;
		}
		if (GameModel.Player.transform == null)
		{
			StartIdle();
		}
		_target = GameModel.Player.transform;
		WeaponsModel.Init();
		// Float range, so any distance between the bounds; ActionIdle adds 2 to it before resuming
		// the chase, which keeps the spider from flipping between states at the edge.
		_playerRadiusShoot = UnityEngine.Random.Range(_attackDistMin, _attackDistMax);
		StartFollow();
	}

	public override void OnUpdate()
	{
		if (_action != null)
		{
			_action();
		}
	}

	private void StartFollow()
	{
		_characterAnimation.Play(WALK);
		_action = ActionFollow;
	}

	private void StartIdle()
	{
		_agent.SetDestination(transform.position);
		_characterAnimation.Play(IDLE);
		_action = ActionIdle;
	}

	private void StartShoot()
	{
		_action = ActionShoot;
		CreateLavaBall();
		_characterAnimation.Play(SHOOT);
	}

	public void CreateLavaBall()
	{
		// Throws harder at range: beyond 10 units the force is 1000, otherwise 300, always along
		// the spider's forward axis.
		float dist = Vector3.Distance(transform.position, _target.position);
		GameObject lavaBall = GameFactory.CreateLavaBall(_lavaBallPos.position);
		Rigidbody body = lavaBall.GetComponent<Rigidbody>();
		Debug.Log("dist = " + dist);
		if (dist > 10f)
		{
			body.AddForce(transform.forward * 1000f);
		}
		else
		{
			body.AddForce(transform.forward * 300f);
		}
	}

	public void PauseFiring()
	{
	}

	public void ShootStop()
	{
		StartIdle();
	}

	private void ActionFollow()
	{
		if (_target == null)
		{
			StartIdle();
		}
		if (!_characterAnimation.isPlaying)
		{
			_characterAnimation.Play(WALK);
		}
		UpdateCanSeePlayer();
		float dist = 0f;
		if (_target != null)
		{
			_agent.SetDestination(_target.position);
			dist = Vector3.Distance(transform.position, _target.position);
			// Keeps closing in until it is inside the firing range and has seen the target for at
			// least 1.3 seconds without interruption.
			if (dist > _playerRadiusShoot || _timeSeeingPlayer < 1.3f)
			{
				_agent.SetDestination(_target.position);
			}
			else
			{
				StartIdle();
			}
		}
		else
		{
			StartIdle();
		}
	}

	private void UpdateCanSeePlayer()
	{
		// Starts as visible, so a ray that hits nothing leaves the target counted as seen; a hit
		// on anything other than the target's own transform blocks sight. The ray starts 2 units
		// above the pivot.
		_canSeePlayer = true;
		if (_target == null)
		{
			_canSeePlayer = false;
			return;
		}
		RaycastHit hitInfo;
		Vector3 position = transform.position;
		position.y += 2f;
		if (Physics.Raycast(position, _target.position - position, out hitInfo))
		{
			if (hitInfo.transform == _target)
			{
				_canSeePlayer = true;
			}
			else
			{
				_canSeePlayer = false;
			}
		}
		// The timer measures unbroken sight: one blocked frame resets it to zero.
		if (!_canSeePlayer)
		{
			_timeSeeingPlayer = 0f;
		}
		else
		{
			_timeSeeingPlayer += Time.deltaTime;
		}
	}

	private void ActionIdle()
	{
		if (_target != null)
		{
			UpdateCanSeePlayer();
			Debug.Log("_timeSeeingPlayer = " + _timeSeeingPlayer);
			transform.LookAt(_target);
			float dist = Vector3.Distance(transform.position, _target.position);
			if (dist > _playerRadiusShoot + 2f)
			{
				StartFollow();
			}
			else if (_canSeePlayer)
			{
				StartShoot();
			}
		}
	}

	private void CausePlayerDamage()
	{
		if (_target == null)
		{
			return;
		}
		GameModel.OnHealthChangedInvoke();
		_lastImpactTime = Time.timeSinceLevelLoad;
		GameFactory.CreateBloodImpact(_target.transform.position, transform.rotation);
	}

	private void ActionShoot()
	{
		if (_target == null)
		{
			StartIdle();
		}
		UpdateCanSeePlayer();
		transform.LookAt(_target);
		if (_target != null)
		{
			float dist = Vector3.Distance(transform.position, _target.position);
			// A shoot clip time of 0 is taken as the point between shots, so the spider only
			// changes state or fires again there, not mid-clip.
			if ((dist > _playerRadiusShoot + 2f || !_canSeePlayer) && _characterAnimation[SHOOT].time == 0f)
			{
				StartFollow();
			}
			else if (_characterAnimation[SHOOT].time == 0f && _canSeePlayer)
			{
				StartShoot();
			}
		}
	}

	public override void CreateRagdoll()
	{
		GameFactory.CreateSpiderRagdoll(transform.position, transform.rotation);
	}

	/// <summary>
	/// Removed from the list before destruction so FindClosestTarget and the spawner's counts stop
	/// seeing it.
	/// </summary>
	public override void OnDie(bool byPlayer)
	{
		CreateRagdoll();
		if (byPlayer)
		{
			GameModel.OnKillEnemyInvoke();
		}
		GameModel.EnemiesList.Remove(this);
		UnityEngine.Object.Destroy(gameObject);
	}
}
