/*
 * Runs a melee zombie enemy. It randomizes its size, speed and animations on spawn, then runs a
 * per-frame state machine through the _action delegate, moving between following, idling and
 * attacking a target transform based on distance. Init is invoked just after OnStart and registers
 * the enemy with GameModel; both death paths unregister it and destroy the object. Damage comes
 * from a delayed distance check, not from the animation, and goes either to the player's health in
 * GameModel or to another enemy's GetDamage.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EnemyStickmanZombie : EnemyBase {
	[SerializeField]
	private UnityEngine.AI.NavMeshAgent _agent;
	
	private const string IDLE = "Idle";

	private const string JUMP_START = "JumpStart";

	private string ATTACK = "Attack";

	/// <summary>
	/// Current state routine (ActionFollow, ActionIdle or ActionAttack), called every frame by
	/// OnUpdate; it stays null until Init picks a state.
	/// </summary>
	private System.Action _action;

	private bool _canSeePlayer;

	private float _timeSeeingPlayer;

	private float _lastImpactTime;

	private int weaponIndexToSet;

	private int _walkIndex;
	
	private int _attackIndex;

	[SerializeField]
	private Animation _characterAnimation;
	
	private string MOVE = "Run";

	private float _minAttackDist = 3f;

	public override void OnStart()
	{
		// Uniform scale between 0.4 and 0.5; CreateRagdoll copies it so the corpse matches.
		var scale = UnityEngine.Random.value*0.10f+0.4f;
		transform.localScale = Vector3.one*scale;
		Invoke("Init",0.01f);

		// A single check, 10 to 11 seconds after start, that removes the zombie if it is beyond
		// 200 units of the player.
		Invoke("DestroyIfTooFarAway",10+UnityEngine.Random.value); 
		
	}

	private void DestroyIfTooFarAway()
	{
		if(GameModel.Player != null)
		{
			if(Vector3.Distance(transform.position,GameModel.Player.transform.position)>200)
			{
				OnDieNoRagdoll();
			}
		}
	}
	
	void Init()
	{
		GameModel.AddEnemy(this);
		
		// A speed of 2 to 3 survives only when "Run" is chosen; the walk variants overwrite it
		// with 2 to 4.
		_agent.speed = UnityEngine.Random.value*1.0f+2f;
		
		
		// The integer Range excludes its upper bound, so this yields 0, 1 or 2: 2 runs, while 0
		// and 1 select "Walk0" or "Walk1"; ATTACK likewise becomes "Attack0" or "Attack1".
		_walkIndex = UnityEngine.Random.Range(0,3);
		if(_walkIndex ==2)
		{
			MOVE = "Run";
		}
		else
		{
			_agent.speed = UnityEngine.Random.Range(2f,4f);
			MOVE = "Walk"+_walkIndex;
		}

		_attackIndex = UnityEngine.Random.Range(0,2);
		ATTACK = "Attack"+_attackIndex;
		if(GameModel.Player == null)
		{
			
			StartIdle();

			return;
		}
		else if(GameModel.Player.transform == null)
		{
			StartIdle();
		}
		_target = GameModel.Player.transform;	
		
		WeaponsModel.Init();
		
		
		_health =  0.5f;
		
		Invoke("FindClosestTarget",UnityEngine.Random.value+1);
		
		StartFollow();	
	}

	public override void OnUpdate()
	{
		if(_action != null)
		{
			_action();
		}
	}


	private void StartFollow()
	{
		_characterAnimation.Play(MOVE);			
		
		
		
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
		if(transform != null)
		{
			if(_target != null)
			{		
				float d = Vector3.Distance(transform.position,_target.position);
			
				// A hit lands only if the target is still within 2 units 0.2 s after the swing
				// starts, so backing away during the swing avoids it.
				if(d <= 2)
				{
					CausePlayerDamage();
				}
			}
		}
	}
	
	private void StartAttack()
	{
		_action = ActionAttack;
		
		_characterAnimation.Play(ATTACK);
		
		Invoke("TryCauseDamageFromAttack",0.2f);
		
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
		if(_target == null)
		{
			
			StartIdle();
		}
		
		if(!_characterAnimation.isPlaying)
		{	
			_characterAnimation.Play(MOVE);			
		}
		
		UpdateCanSeePlayer();
		
		float d = 0;
		if(_target != null)
		{
			d= Vector3.Distance(transform.position,_target.position);

			// An attack begins at 3 units, but ActionAttack only gives up past 4, so a target
			// hovering at 3.5 keeps being attacked instead of flickering between states.
			if(d > _minAttackDist)
			{
				_agent.SetDestination(_target.position);		
			}
			else if(d <= _minAttackDist+0.5f)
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
		if(_target == null)
		{
			_canSeePlayer = false;
			return;
		}	
		
		RaycastHit hit;
		Vector3 pos = transform.position;
		// The ray starts 2 units above the pivot; if it hits nothing, the target still counts as
		// visible because _canSeePlayer was set true above.
		pos.y+=2;
		if (Physics.Raycast(pos,_target.position-pos,out hit))
		{
			if(hit.transform == _target)
			{
				
				_canSeePlayer = true;
			}
			else
			{
				
				_canSeePlayer = false;
				
			}
		}

		if(!_canSeePlayer)
		{
			_timeSeeingPlayer = 0;
		}
		else
		{
			// Counts seconds of unbroken sight; any blocked frame resets it to zero.
			_timeSeeingPlayer += UnityEngine.Time.deltaTime;
		}
	}


	
	private void ActionIdle()
	{
		if(_target != null)
		{
			UpdateCanSeePlayer();
			
			transform.LookAt(_target);
			float d = Vector3.Distance(transform.position,_target.transform.position);
			if(d < _minDetectDist)
			{
				StartFollow();
			}
			else if(d <= _minAttackDist)
			{
				StartAttack();
			}
		}
		else
		{

			FindClosestTarget();
		}
	}
	private void CausePlayerDamage()
	{
		if(_target == null)
		{
			return;
		}
		
		if(_targetIsPlayer)
		{
			if(GameModel.Player != null)
			{
				// Damage is a random 0 to 10 scaled by frame time: a value of 0.5 gives 5, which
				// at a 0.02 s frame becomes 0.1 health.
				float decreaseDamage = UnityEngine.Random.value*10f;
				GameModel.DecreaseHealthByAttack(decreaseDamage*UnityEngine.Time.deltaTime);
				GameModel.OnHealthChangedInvoke();
				
				_lastImpactTime = Time.timeSinceLevelLoad;			
				
				GameFactory.CreateBloodImpact(_target.transform.position,transform.rotation);
		
		
			}
		}
		else
		{
			float decreaseDamage = UnityEngine.Random.value*10f;
			_targetEnemyBase.GetDamage(decreaseDamage*UnityEngine.Time.deltaTime,false);
			
			_lastImpactTime = Time.timeSinceLevelLoad;	
			GameFactory.CreateBloodImpact(_target.transform.position,transform.rotation);
		
		}
	
	}

	private void ActionAttack()
	{
		if(_target == null)
		{
			
			StartIdle();
		}
		
		UpdateCanSeePlayer();
		transform.LookAt(_target);
		// Keeps only the yaw from LookAt, so the body stays upright when the target is higher or
		// lower.
		transform.eulerAngles =new UnityEngine.Vector3(0,transform.eulerAngles.y,0);
		if(_target != null)
		{
			float d = Vector3.Distance(transform.position,_target.position);
			
			if(d > _minAttackDist+1)
			{
				
				
				StartFollow();
			}
			else 
			{
				// Each finished attack animation triggers another StartAttack, which replays it
				// and schedules a fresh damage check.
				if(!_characterAnimation.isPlaying)
				{
					StartAttack();
				}
			}			
		}
		else
		{
			FindClosestTarget();
		}
	}
	
	public override void CreateRagdoll()
	{
		GameObject rag = GameFactory.CreateRagdollZombie(transform.position, transform.rotation);
		rag.transform.localScale = UnityEngine.Vector3.one*transform.localScale.x;
		rag.AddComponent<DestroyAfterTime>().TimerMax = 15f;
		
	}

	public override void OnDie(bool byPlayer)
	{
		GameModel.RemoveEnemy(this);

		CreateRagdoll();
		
		// Only kills by the player raise ZombiesKilled and fire the kill events.
		if(byPlayer)
		{
			GameModel.LogFlurryEvent("Killed Enemy Zombie Stickman");
			
			GameModel.ZombiesKilled++;		
			GameModel.OnKillEnemyInvoke();
			GameModel.OnKillZombieInvoke();
		}
	
		UnityEngine.Object.Destroy(this.gameObject);
	}

	public void OnDieNoRagdoll()
	{
		// Distance culling still fires the kill-enemy event, but it leaves ZombiesKilled unchanged
		// and spawns no ragdoll.
		GameModel.OnKillEnemyInvoke();
		GameModel.RemoveEnemy(this);
		
		
		UnityEngine.Object.Destroy(this.gameObject);
	}
	
}
