/*
 * Shared base for enemy characters: it forwards Unity's enable, disable, start and update messages
 * to virtual hooks that subclasses override, and it holds health and team. GetDamage calls
 * OnGetDamage on every hit and OnDie once health drops below zero. FindClosestTarget picks the
 * nearest hostile from GameModel.EnemiesList, or the player, and stores it in the protected target
 * fields that subclasses steer and shoot by.
 */
using UnityEngine;

public class EnemyBase : MonoBehaviour
{
	[SerializeField]
	public Transform BloodPoint;

	[SerializeField]
	public BloodType BloodType;

	/// <summary>
	/// Compared with other enemies' Team through GameModel.IsEnemy to decide who is hostile.
	/// </summary>
	public int Team;

	[SerializeField]
	protected Transform _target;

	[SerializeField]
	protected EnemyBase _targetEnemyBase;

	protected bool _friendlyToPlayer;

	/// <summary>
	/// Death needs health strictly below zero: with 1 health, a hit of 1 leaves 0, which still
	/// counts as alive until the next hit.
	/// </summary>
	protected float _health = 1f;

	[SerializeField]
	public float _minDetectDist = 100f;

	protected bool _targetIsPlayer = true;
	
	public bool IsFriendlyToPlayer
	{
		get
	   {
			return _friendlyToPlayer;
		}
	}

	public void SetMinDetectDist(float amount)
	{
		_minDetectDist = amount;
	}

	private void OnEnable()
	{
		OnEnableOverride();
	}

	private void OnDisable()
	{
		OnDisableOverride();
	}

	public virtual void OnEnableOverride()
	{
	}
	public virtual void OnDisableOverride()
	{
	}
	public void GetDamage(float amount, bool byPlayer)
	{
		// A dead enemy takes no more damage, so a second hit in the frame before it is destroyed
		// does not make it die again.
		if (_health < 0)
		{
			return;
		}
		_health -= amount;
		OnGetDamage(byPlayer);
		if (_health < 0)
		{
			OnDie(byPlayer);
		}
	}

	public virtual void OnGetDamage(bool byPlayer)
	{
	}

	public virtual void OnDie(bool byPlayer)
	{
	}

	private void Start()
	{
		OnStart();
	}

	private void Update()
	{
		OnUpdate();
	}

	public virtual void OnStart()
	{
	}

	public virtual void OnUpdate()
	{
	}

	public virtual void CreateRagdoll()
	{
	}

	/// <summary>
	/// _targetEnemyBase keeps the last enemy found even when the player wins, so it is only
	/// meaningful while _targetIsPlayer is false. Enemies 10000 or more units away are ignored, and
	/// with no hostile found _target becomes null.
	/// </summary>
	public void FindClosestTarget()
	{
		Transform closest = null;
		float closestDist = 10000f;
		_targetIsPlayer = false;
		for (int i = 0; i < GameModel.EnemiesList.Count; i++)
		{
			if (GameModel.EnemiesList[i] != this && GameModel.IsEnemy(Team, GameModel.EnemiesList[i].Team) && GameModel.EnemiesList[i] != null)
			{
				float dist = Vector3.Distance(GameModel.EnemiesList[i].transform.position, transform.position);
				if (dist < closestDist)
				{
					closestDist = dist;
					closest = GameModel.EnemiesList[i].transform;
					_targetIsPlayer = false;
					_targetEnemyBase = GameModel.EnemiesList[i];
				}
			}
		}
		// Friendly enemies never pick the player; others take the player only when it is strictly
		// closer than the best enemy.
		if (!_friendlyToPlayer && GameModel.Player != null)
		{
			float playerDist = Vector3.Distance(GameModel.Player.transform.position, transform.position);
			if (playerDist < closestDist)
			{
				closest = GameModel.Player.transform;
				_targetIsPlayer = true;
			}
		}
		_target = closest;
	}
}
