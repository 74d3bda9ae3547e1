/*
 * Runs a small melee enemy that chases the player and swings at close range. Start keeps one
 * randomly chosen weapon model, destroys the rest and sizes the body, and the attack reach grows
 * with that size; Init, shortly after, registers the enemy, sets speed from the kill count and
 * gives it 0.5 health. Its own Update runs _action, which switches between ActionFollow,
 * ActionIdle and ActionAttack. An attack plays the clip and checks 0.2 seconds later whether the
 * player is close enough to be hurt; on death the kept weapon falls free beside a ragdoll.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class EnemyStickmanMelee : EnemyBase
{
	[SerializeField]
	private NavMeshAgent _agent;

	private float _timeSeeingPlayer;

	[SerializeField]
	private Animation _characterAnimation;

	private const string ATTACK = "Attack";

	private const string RUN = "Run";

	private const string IDLE = "Idle";

	private const string JUMP_START = "JumpStart";

	private Action _action;

	private bool _canSeePlayer;

	private float _lastImpactTime;

	[SerializeField]
	private GameObject[] _weapons;

	private int weaponIndexToSet;

	private float _minAttackDist = 3f;
	
	private void Start()
	{
		weaponIndexToSet = UnityEngine.Random.Range(0, _weapons.Length);
		for (int i = 0; i < _weapons.Length; i++)
		{
			if (i != weaponIndexToSet)
			{
				UnityEngine.Object.Destroy(_weapons[i]);
			}
		}
		// Scale is 0.45 to 0.85; reach becomes 3 plus three times the scale, e.g. scale 0.6 gives
		// 4.8.
		float scale = UnityEngine.Random.value * 0.4f + 0.45f;
		transform.localScale = Vector3.one * scale;
		_minAttackDist += scale * 3f;
		Invoke("Init", 0.01f);
	}

	private void Init()
	{
		GameModel.AddEnemy(this);
		// Speed rises with kills but is clamped to 5.5–6, so after a few kills it stays at 6.
		_agent.speed += GameModel.Kills + 0.1f;
		if (_agent.speed > 6f)
		{
			_agent.speed = 6f;
		}
		if (_agent.speed < 5.5f)
		{
			_agent.speed = 5.5f;
		}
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
		_health = 0.5f;
		StartFollow();
	}

	private void Update()
	{
		if (_action != null)
		{
			_action();
		}
	}

	private void StartFollow()
	{
		_characterAnimation.Play(RUN);
		_action = ActionFollow;
	}

	private void StartIdle()
	{
		_agent.SetDestination(transform.position);
		_characterAnimation.Play(IDLE);
		_action = ActionIdle;
	}

	private void TryCauseDamageFromAttack()
	{
		if (transform != null && _target != null)
		{
			float dist = Vector3.Distance(transform.position, _target.position);
			// Damage lands only if the player is within 2 units when the delayed check runs, not
			// when the attack started.
			if (dist <= 2f)
			{
				CausePlayerDamage();
			}
		}
	}

	private void StartAttack()
	{
		_action = ActionAttack;
		_characterAnimation.Play(ATTACK);
		// The hit is checked 0.2 seconds after the clip starts; the null checks in
		// TryCauseDamageFromAttack cover the state at that later moment.
		Invoke("TryCauseDamageFromAttack", 0.2f);
		UnityEngine.Debug.Log("StartAttack!" + Time.timeSinceLevelLoad);
	}

	public void PauseFiring()
	{
	}

	public void ShootAttack()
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
			_characterAnimation.Play(RUN);
		}
		UpdateCanSeePlayer();
		if (_target != null)
		{
			float dist = Vector3.Distance(transform.position, _target.position);
			// Chases while inside _minDetectDist + 20 and beyond reach, attacks at up to reach +
			// 0.5, and idles only when farther than the chase limit.
			if (dist < _minDetectDist + 20f && dist > _minAttackDist)
			{
				_agent.SetDestination(_target.position);
			}
			else if (dist <= _minAttackDist + 0.5f)
			{
				StartAttack();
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
			transform.LookAt(_target);
			float dist = Vector3.Distance(transform.position, _target.position);
			if (dist < _minDetectDist)
			{
				StartFollow();
			}
			else if (dist <= _minAttackDist)
			{
				StartAttack();
			}
		}
	}

	private void CausePlayerDamage()
	{
		if (_target == null)
		{
			return;
		}
		float velocityMag = GameModel.Player.cc.velocity.magnitude;
		// A random 0–2 per-second rate, scaled by deltaTime and cut to 30% if the player moves
		// faster than 2 units per second.
		float damage = UnityEngine.Random.value * 2f;
		if (velocityMag > 2f)
		{
			damage *= 0.3f;
		}
		GameModel.DecreaseHealthByAttack(damage * Time.deltaTime);
		GameModel.OnHealthChangedInvoke();
		_lastImpactTime = Time.timeSinceLevelLoad;
		GameFactory.CreateBloodImpact(_target.transform.position, transform.rotation);
	}

	private void ActionAttack()
	{
		if (_target == null)
		{
			StartIdle();
		}
		UpdateCanSeePlayer();
		transform.LookAt(_target);
		// LookAt can pitch the body toward a higher or lower target; keeping only the yaw keeps it
		// upright.
		transform.eulerAngles = new Vector3(0f, transform.eulerAngles.y, 0f);
		if (_target != null)
		{
			float dist = Vector3.Distance(transform.position, _target.position);
			// Returns to chasing past reach + 1 and starts a new swing each time the clip
			// finishes.
			if (dist > _minAttackDist + 1f)
			{
				StartFollow();
			}
			else if (!_characterAnimation.isPlaying)
			{
				StartAttack();
			}
		}
	}

	public override void CreateRagdoll()
	{
		GameObject ragdoll = GameFactory.CreateRagdoll(transform.position, transform.rotation);
		// Matches the ragdoll's size to this enemy's random scale.
		ragdoll.transform.localScale = Vector3.one * transform.localScale.x;
		// Moving the kept weapon to the enemy's parent takes it out of the enemy's hierarchy, so
		// destroying the enemy in OnDie does not take it along.
		_weapons[weaponIndexToSet].transform.parent = transform.parent;
		// Rigidbody and collider let the dropped weapon fall and rest under physics.
		_weapons[weaponIndexToSet].AddComponent<Rigidbody>();
		_weapons[weaponIndexToSet].AddComponent<BoxCollider>();
		// The 15-second DestroyAfterTime goes on the ragdoll only, not on the dropped weapon.
		ragdoll.AddComponent<DestroyAfterTime>().TimerMax = 15f;
	}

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
