/*
 * Static helpers that load prefabs from Resources by path and instantiate them at a given
 * position, with identity rotation unless a rotation is passed. Weapon and food pickups build
 * their path by appending the enum value's name. CreateLevel loads a numbered scene additively
 * instead of instantiating a prefab. The class holds no state.
 */
using UnityEngine;

public class GameFactory  {
	
	
	/// <summary>
	/// Paths are relative to a Resources folder and name the prefab without a file extension.
	/// </summary>
	private const string PICKUP = "Game/Pickup";
	private const string ZOMBIE_BLOOD_IMPACT = "Game/ZombieBloodImpact";
	private const string BLOOD_IMPACT = "Game/BloodImpact";
	private const string BULLET_IMPACT = "Game/BulletImpact";
	private const string RAGDOLL = "Game/Ragdoll";
	private const string RAGDOLL_SPIDER = "Game/SpiderRagdoll";
	private const string WEAPONS_PICKUPS_PATH = "Game/WeaponPickups/Pickup";
	private const string FOOD_PICKUPS_PATH = "Game/FoodPickups/Pickup";
	private const string ENEMY_STICKMAN_PATH = "Game/Enemy";
	private const string LAVA_BALL = "Game/LavaBall";
	private const string EXPLOSION_LAVA_BALL = "Game/ExplosionLavaBall";
	private const string SPIDER = "Game/Spider";
	
	private const string TEXT_GOOD_KILL = "TextEffects/GoodKill";
	private const string TEXT_DOUBLE_KILL = "TextEffects/DoubleKill";
	private const string TEXT_TRIPLE_KILL = "TextEffects/TripleKill";
	private const string TEXT_MEGA_KILL = "TextEffects/MegaKill";
	
	public static GameObject CreateGameObject(string path, Vector3 position)
	{
		// Resources.Load returns null when no prefab exists at the path, or the cast fails;
		// Instantiate then throws, so a mistyped path shows up as an exception at spawn time.
		GameObject go = Resources.Load(path) as GameObject;
		return GameObject.Instantiate(go,position,Quaternion.identity);
	}

	public static GameObject CreateGameObject(string path, Vector3 position, Quaternion rotation)
	{
		GameObject go = Resources.Load(path) as GameObject;
		return GameObject.Instantiate(go,position,rotation);
	}

	/// <summary>
	/// The only helper that uses the position-only overload; the result matches passing
	/// Quaternion.identity.
	/// </summary>
	public static GameObject CreatePickupEffect(Vector3 position)
	{
		return CreateGameObject(PICKUP,position);	
	}
	
	public static GameObject CreateBulletImpact(Vector3 position, Quaternion rotation)
	{
		return CreateGameObject(BULLET_IMPACT,position,rotation);	
	}	

	public static GameObject CreateBloodImpact(Vector3 position, Quaternion rotation)
	{
		return CreateGameObject(BLOOD_IMPACT,position,rotation);	
	}

	public static GameObject CreateZombieBloodImpact(Vector3 position, Quaternion rotation)
	{
		return CreateGameObject(ZOMBIE_BLOOD_IMPACT,position,rotation);	
	}
	
	public static GameObject CreateRagdoll(Vector3 position, Quaternion rotation)
	{
		return CreateGameObject(RAGDOLL,position,rotation);	
	}
	
	public static GameObject CreateRagdollZombie(Vector3 position, Quaternion rotation)
	{
		return CreateGameObject("Game/RagdollZombie",position,rotation);	
	}
	
	public static GameObject CreateSpiderRagdoll(Vector3 position, Quaternion rotation)
	{
		return CreateGameObject(RAGDOLL_SPIDER,position,rotation);	
	}	
	
	public static GameObject CreatePickupSpawnEffect(Vector3 position)
	{
		return CreateGameObject("Game/WeaponPickups/SpawnPickup",position,Quaternion.identity);
	}	
	
	public static GameObject CreateWeaponPickup(WeaponTypes weapon, Vector3 position)
	{
		// The enum name is appended directly, so a WeaponTypes member named X loads
		// "Game/WeaponPickups/PickupX"; renaming a member means renaming its prefab too.
		string str = WEAPONS_PICKUPS_PATH+weapon;
		return CreateGameObject(str,position,Quaternion.identity);	
	}
	
	public static GameObject CreateFoodPickup(FoodTypes food, Vector3 position)
	{
		// Food uses the same scheme, and FoodSpawner picks among all FoodTypes values, so each one
		// needs a matching prefab.
		string str = FOOD_PICKUPS_PATH+food;
		return CreateGameObject(str,position,Quaternion.identity);	
	}
	
	/// <summary>
	/// The enemy helpers differ only in prefab path; callers get a bare instance, and no component
	/// is configured here.
	/// </summary>
	public static GameObject CreateEnemy(Vector3 position)
	{
		return CreateGameObject(ENEMY_STICKMAN_PATH,position,Quaternion.identity);
	}

	public static GameObject CreateEnemyMelee(Vector3 position)
	{
		return CreateGameObject("Game/EnemyMelee",position,Quaternion.identity);
	}

	public static GameObject CreateEnemyZombie(Vector3 position)
	{
		return CreateGameObject("Game/EnemyZombie",position,Quaternion.identity);
	}	
	
	public static void CreateLevel()
	{
		string levelName = "Level"+GameModel.LevelIndex;
		// A LevelIndex of 3 loads the scene "Level3" on top of the current one, so the caller's
		// objects stay loaded; the scene must be in the build settings.
		Application.LoadLevelAdditive(levelName);
	}

	public static GameObject CreateLavaBall(Vector3 position)
	{
		return CreateGameObject(LAVA_BALL,position,Quaternion.identity);
	}
	
	public static GameObject CreateLavaBallExplosion(Vector3 position)
	{
		return CreateGameObject(EXPLOSION_LAVA_BALL,position,Quaternion.identity);
	}
	
	public static GameObject CreateEnemySpider(Vector3 position)
	{
		return CreateGameObject(SPIDER,position,Quaternion.identity);
	}
	
	public static GameObject CreateTextGoodKill(Vector3 position)
	{
		return CreateGameObject(TEXT_GOOD_KILL,position,Quaternion.identity);
	}
	
	public static GameObject CreateTextDoubleKill(Vector3 position)
	{
		return CreateGameObject(TEXT_DOUBLE_KILL,position,Quaternion.identity);
	}
	
	public static GameObject CreateTextTripleKill(Vector3 position)
	{
		return CreateGameObject(TEXT_TRIPLE_KILL,position,Quaternion.identity);
	}
	
	public static GameObject CreateTextMegaKill(Vector3 position)
	{
		return CreateGameObject(TEXT_MEGA_KILL,position,Quaternion.identity);
	}	
	
}
