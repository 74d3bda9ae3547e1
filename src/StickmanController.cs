using UnityEngine;

/// <summary>
/// The player: moves by the input axes, shoots along its facing, and ends the game when its health
/// runs out.
/// </summary>
public class StickmanController : MonoBehaviour
{
	[SerializeField]
	public CharacterController cc;

	private const float SPEED = 10f;

	private const float CHEST_HEIGHT = 1f;

	private void Awake()
	{
		GameModel.Player = this;
		WeaponsModel.Init();
	}

	private void OnEnable()
	{
		GameModel.OnGetDamage += OnGetDamage;
	}

	private void OnDisable()
	{
		GameModel.OnGetDamage -= OnGetDamage;
	}

	private void Update()
	{
		Vector3 move = new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical")) * SPEED * Time.deltaTime;
		cc.Move(move);
		if (move.magnitude > 0f)
		{
			transform.rotation = Quaternion.LookRotation(move);
		}
	}

	private void OnGetDamage(bool attack)
	{
		if (GameModel.Health <= 0f)
		{
			GameModel.OnGameOverInvoke();
		}
	}

	public void TryAddStartWeapon()
	{
		if (GameModel.ActiveWeapon == WeaponTypes.None)
		{
			GameModel.ActiveWeapon = WeaponTypes.Pistol1;
			GameModel.CollectWeaponInvoke(WeaponTypes.Pistol1);
		}
	}

	/// <summary>
	/// The shoot button: one shot of the active weapon. Pistols never run out; other weapons spend one
	/// ammo a shot.
	/// </summary>
	public void OnShoot()
	{
		WeaponTypes weapon = GameModel.ActiveWeapon;
		if (WeaponsModel.GetWeaponsCategory(weapon) != WeaponCategory.Pistol)
		{
			if (GameModel.Ammo <= 0f)
			{
				return;
			}
			GameModel.Ammo--;
		}
		Vector3 position = transform.position;
		position.y += CHEST_HEIGHT;
		RaycastHit hitInfo;
		if (Physics.Raycast(position, transform.forward, out hitInfo))
		{
			EnemyBase enemy = hitInfo.transform.GetComponentInParent<EnemyBase>();
			if (enemy != null)
			{
				enemy.GetDamage(WeaponsModel.WeaponsDamageDict[weapon], byPlayer: true);
			}
		}
	}
}
