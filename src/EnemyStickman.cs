/*
 * Controls a gun-carrying stickman that the player can turn into a friend. OnStart subscribes to
 * GameModel.OnFriendlySpeech and OnDisableOverride unsubscribes; Init then arms it with a random
 * weapon, sets speed and firing range and starts the follow/idle/shoot state machine that OnUpdate
 * runs through _action. One to two seconds later it retargets with FindClosestTarget, so it may
 * fight hostile enemies instead of the player. Damage goes to the player through GameModel or to
 * _targetEnemyBase, once per shot for pistols and rifles or continuously while shooting for other
 * categories.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

public class EnemyStickman : EnemyBase
{
	[SerializeField]
	private NavMeshAgent _agent;

	private float _playerRadiusShoot;

	private float _timeSeeingPlayer;

	[SerializeField]
	private Animation _characterAnimationTop;

	[SerializeField]
	private Animation _characterAnimationLegs;

	private const string SHOOT = "Shoot";

	private const string RUN = "Run";

	private const string IDLE = "Idle";

	private const string JUMP_START = "JumpStart";

	private Action _action;

	[SerializeField]
	private WeaponTypes _weapon;

	[SerializeField]
	private StickmanWeaponsView _weaponsView;

	[SerializeField]
	private bool _canSeeTarget;

	private float _lastImpactTime;

	[SerializeField]
	private StickmanSounds _sounds;

	[SerializeField]
	private Transform _weaponDropPos;

	[SerializeField]
	private Transform _enemyHitZone;

	private bool _canBeFriendly;

	[SerializeField]
	private Animator _friendSpeechAnimator;

	private float lastFriendDisplayTime;
	
	/// <summary>
	/// A friend just talks again; a hostile within 50 units converts only if it rolled
	/// _canBeFriendly and no friend is already within 100 units of the player, so one nearby friend
	/// blocks any more.
	/// </summary>
	public void OnPlayersFriendlySpeech()
	{
		float dist = Vector3.Distance(transform.position, GameModel.Player.transform.position);
		if (IsFriendlyToPlayer)
		{
			PlayFriendlyDialog();
		}
		else if (dist < 50f)
		{
			if (_canBeFriendly && !IsEnemyFriendNearStickman())
			{
				GameModel.LogFlurryEvent("Made Friend");
				SetFriendly();
				PlayFriendlyDialog();
			}
			else
			{
				GameModel.LogFlurryEvent("Unsuccessfully tried to make a friend");
			}
		}
	}

	/// <summary>
	/// Only player hits break friendship; hits from other enemies arrive with byPlayer false and
	/// leave it friendly.
	/// </summary>
	public override void OnGetDamage(bool byPlayer)
	{
		if (_friendlyToPlayer && byPlayer)
		{
			SetEnemy();
			GameModel.LogFlurryEvent("Made Friend an Enemy");
		}
	}

	private void PlayFriendlyDialog()
	{
		// Throttles the speech bubble to once every 2 seconds.
		if (Time.timeSinceLevelLoad - 2f > lastFriendDisplayTime)
		{
			_friendSpeechAnimator.gameObject.SetActive(true);
			lastFriendDisplayTime = Time.timeSinceLevelLoad;
			_friendSpeechAnimator.Play("EnemyFriendSpeech", 0, 0f);
		}
	}

	private void SetFriendly()
	{
		_friendlyToPlayer = true;
		// Friends get a narrow hit zone, 0.75 across, against 4.27 for hostiles.
		_enemyHitZone.transform.localScale = new Vector3(0.75f, 5f, 0.75f);
		// Runs with the new flag, so a friend drops the player as a target and a hostile may pick
		// the player again.
		FindClosestTarget();
	}

	private void SetEnemy()
	{
		_friendlyToPlayer = false;
		_enemyHitZone.transform.localScale = new Vector3(4.27f, 5f, 4.27f);
		FindClosestTarget();
	}

	public override void OnStart()
	{
		float scale = UnityEngine.Random.value * 0.4f + 1f;
		transform.localScale = Vector3.one * scale;
		GameModel.OnFriendlySpeech += OnPlayersFriendlySpeech;
		Invoke("Init", 0.01f);
	}

	public override void OnDisableOverride()
	{
		GameModel.OnFriendlySpeech -= OnPlayersFriendlySpeech;
	}

	private void Init()
	{
		_friendSpeechAnimator.gameObject.SetActive(false);
		GameModel.AddEnemy(this);
		// Integer Range excludes the max, giving speed 7, 8 or 9.
		_agent.speed = UnityEngine.Random.Range(7, 10);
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
		Array values = Enum.GetValues(typeof(WeaponTypes));
		_weapon = (WeaponTypes)values.GetValue(UnityEngine.Random.Range(0, values.Length));
		// None and Sniper are replaced by MachineGun, so every stickman ends up holding a weapon.
		if (_weapon == WeaponTypes.None || _weapon == WeaponTypes.Sniper)
		{
			_weapon = WeaponTypes.MachineGun;
		}
		if (_weapon != WeaponTypes.None)
		{
			_weaponsView.SetWeapon(_weapon);
			_weaponsView.SetWeaponFiring(isFiring: false, forceAssign: true, _weapon);
		}
		// Integer range: firing distance of 2 to 11 units.
		_playerRadiusShoot = UnityEngine.Random.Range(2, 12);
		StartFollow();
		if (UnityEngine.Random.value > 0.5f)
		{
			// Half of all stickmen can be befriended.
			_canBeFriendly = true;
		}
		// After 1–2 seconds the player target may be replaced by a closer hostile enemy.
		Invoke("FindClosestTarget", UnityEngine.Random.value + 1f);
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
		_weaponsView.SetWeaponFiring(isFiring: false, forceAssign: true, _weapon);
		_characterAnimationLegs.Play(RUN);
		_action = ActionFollow;
	}

	private void StartIdle()
	{
		_weaponsView.SetWeaponFiring(isFiring: false, forceAssign: true, _weapon);
		_agent.SetDestination(transform.position);
		_characterAnimationLegs.Play(IDLE);
		_action = ActionIdle;
	}

	private void StartShoot()
	{
		_action = ActionShoot;
		// The upper-body clip is named by weapon category; see ShootAnimationName.
		_characterAnimationTop.Play(ShootAnimationName);
		_weaponsView.SetWeaponFiring(isFiring: true, forceAssign: true, _weapon);
		WeaponCategory weaponsCategory = WeaponsModel.GetWeaponsCategory(_weapon);
		_sounds.PlaySound(_weapon);
		// Pistols and rifles deal one hit per shot here and stop the firing visual after 0.2
		// seconds; other categories take damage from ActionShoot instead.
		if (weaponsCategory == WeaponCategory.Pistol || weaponsCategory == WeaponCategory.Rifle)
		{
			CauseDamage();
			Invoke("PauseFiring", 0.2f);
		}
	}

	public void PauseFiring()
	{
		_weaponsView.SetWeaponFiring(isFiring: false, forceAssign: true, _weapon);
	}

	public void ShootStop()
	{
		_weaponsView.SetWeaponFiring(isFiring: false, forceAssign: true, _weapon);
		StartIdle();
	}

	private void ActionFollow()
	{
		if (_target == null)
		{
			StartIdle();
		}
		if (!_characterAnimationLegs.isPlaying)
		{
			_characterAnimationLegs.Play(RUN);
		}
		UpdateCanSeeTarget();
		if (_target != null)
		{
			float dist = Vector3.Distance(transform.position, _target.position);
			// Stops chasing only inside firing range and after 0.3 seconds of unbroken sight.
			if (dist > _playerRadiusShoot || _timeSeeingPlayer < 0.3f)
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

	/// <summary>
	/// Scans the whole list and returns true when any listed enemy that is friendly to the player
	/// stands within 100 units of the player; distance to this stickman is not used.
	/// </summary>
	private bool IsEnemyFriendNearStickman()
	{
		bool result = false;
		for (int i = 0; i < GameModel.EnemiesList.Count; i++)
		{
			if (GameModel.EnemiesList[i] != null && GameModel.EnemiesList[i].IsFriendlyToPlayer && Vector3.Distance(GameModel.EnemiesList[i].transform.position, GameModel.Player.transform.position) < 100f)
			{
				result = true;
			}
		}
		return result;
	}

	private void UpdateCanSeeTarget()
	{
		_canSeeTarget = true;
		if (_target == null)
		{
			_canSeeTarget = false;
			return;
		}
		RaycastHit hitInfo;
		Vector3 position = transform.position;
		position.y += 2f;
		if (Physics.Raycast(position, _target.position - position, out hitInfo))
		{
			// A hit on a child of the target, such as its hit zone, also counts as visible.
			if (hitInfo.transform == _target || hitInfo.transform.parent == _target)
			{
				_canSeeTarget = true;
			}
			else
			{
				_canSeeTarget = false;
			}
		}
		if (!_canSeeTarget)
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
			UpdateCanSeeTarget();
			transform.LookAt(_target);
			float dist = Vector3.Distance(transform.position, _target.position);
			// The extra 2 units leave a gap between the stop and resume distances so the state
			// does not toggle every frame at the boundary.
			if (dist > _playerRadiusShoot + 2f)
			{
				StartFollow();
			}
			else if (_canSeeTarget)
			{
				StartShoot();
			}
		}
		else
		{
			// With no target, e.g. after the previous one was destroyed, it searches again every
			// idle frame.
			FindClosestTarget();
		}
	}

	private void CauseDamage()
	{
		if (_target == null)
		{
			return;
		}
		if (_targetIsPlayer)
		{
			if (GameModel.Player != null)
			{
				float velocityMag = GameModel.Player.cc.velocity.magnitude;
				// The dictionary value is used as a per-second rate: damage 10 at a 0.02 s frame
				// gives 0.2, and 0.06 if the player moves faster than 2 units per second.
				float damage = WeaponsModel.WeaponsDamageDict[_weapon];
				if (velocityMag > 2f)
				{
					damage *= 0.3f;
				}
				GameModel.DecreaseHealthByAttack(damage * Time.deltaTime);
				GameModel.OnHealthChangedInvoke();
				_lastImpactTime = Time.timeSinceLevelLoad;
				GameFactory.CreateBloodImpact(_target.transform.position, transform.rotation);
			}
		}
		else
		{
			float amount = WeaponsModel.WeaponsDamageDict[_weapon];
			// byPlayer false keeps this from counting as a player kill or breaking friendship.
			_targetEnemyBase.GetDamage(amount * Time.deltaTime, byPlayer: false);
			_lastImpactTime = Time.timeSinceLevelLoad;
			GameFactory.CreateBloodImpact(_target.transform.position, transform.rotation);
		}
	}

	private void ActionShoot()
	{
		if (_target == null)
		{
			StartIdle();
		}
		UpdateCanSeeTarget();
		transform.LookAt(_target);
		// Continuous weapons deal damage only once more than 0.03 seconds have passed since the
		// last impact.
		if (_lastImpactTime < Time.timeSinceLevelLoad - 0.03f)
		{
			WeaponCategory weaponsCategory = WeaponsModel.GetWeaponsCategory(_weapon);
			if (weaponsCategory != WeaponCategory.Pistol && weaponsCategory != WeaponCategory.Rifle)
			{
				CauseDamage();
			}
		}
		if (_target != null)
		{
			float dist = Vector3.Distance(transform.position, _target.position);
			// Leaves shooting at once when out of range or sight, without waiting for the clip; it
			// fires again when the clip time is back at 0.
			if (dist > _playerRadiusShoot + 2f || !_canSeeTarget)
			{
				StartFollow();
			}
			else if (_characterAnimationTop[ShootAnimationName].time == 0f && _canSeeTarget)
			{
				StartShoot();
			}
		}
	}

	/// <summary>
	/// SHOOT followed by the weapon's category name.
	/// </summary>
	public string ShootAnimationName => SHOOT + WeaponsModel.GetWeaponsCategory(_weapon);

	public override void CreateRagdoll()
	{
		GameFactory.CreateRagdoll(transform.position, transform.rotation);
	}

	public override void OnDie(bool byPlayer)
	{
		// Taken out of the list first, so it is no longer among the enemies when the kill events
		// fire.
		GameModel.RemoveEnemy(this);
		CreateRagdoll();
		if (byPlayer)
		{
			GameModel.LogFlurryEvent("Killed Enemy Stickman");
			GameModel.StickmenKilled++;
			GameModel.OnKillStickmanInvoke();
			GameModel.OnKillEnemyInvoke();
		}
		// The weapon drops only when the death is within 30 units of the player, whoever dealt the
		// kill.
		if (GameModel.Player != null && Vector3.Distance(transform.position, GameModel.Player.transform.position) < 30f)
		{
			GameObject pickup = GameFactory.CreateWeaponPickup(_weapon, _weaponDropPos.position);
			pickup.name += "DROPPED!!";
		}
		UnityEngine.Object.Destroy(gameObject);
	}
}
