/*
 * Scene tests for the enemy scripts, the spawner and the player's movement and shooting. Each test
 * places the player and enemies by a path string and a position, advances the hosted engine by
 * seconds with Run or by single frames with Frame, and asserts on GameModel counters and health,
 * on objects looked up by name and on private fields read or written by their names. Several tests
 * call GameModel.StartGame between phases before reusing the scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using Object = UnityEngine.Object;

public class EnemyTests : SceneTest
{
	[Fact]
	public void FriendlySpeech()
	{
		Player(Vector3.zero);
		EnemyStickman stickman = Spawn<EnemyStickman>("Game/Enemy", new Vector3(0f, 0f, 20f));
		EnemyStickmanZombie zombie = Spawn<EnemyStickmanZombie>("Game/EnemyZombie", new Vector3(0f, 0f, 40f));
		// The stickman's private _canBeFriendly flag is set only after this warm-up, and the
		// speech call then turns it friendly, so its target becomes the zombie at z 40 instead of
		// the player.
		EngineHost.Run(2.1f);
		EngineHost.Set(stickman, "_canBeFriendly", true);
		GameModel.OnFriendlySpeechInvoke();
		Assert.True(stickman.IsFriendlyToPlayer);
		Assert.Contains("Made Friend", Log.ToString());
		Assert.True(Named("FriendSpeech").activeSelf);
		Assert.Equal("EnemyFriendSpeech", EngineHost.AnimatorState(Named("FriendSpeech").GetComponent<Animator>()));
		Assert.Equal(0.75f, Named("HitZone").transform.localScale.x);
		Assert.Same(zombie.transform, Get<Transform>(stickman, "_target"));

		GameModel.ActiveWeapon = WeaponTypes.Pistol1;
		// Shooting while the stickman is friendly turns it hostile again, which the test checks by
		// the hit zone growing from 0.75 back to 4.27 and the target returning to the player.
		GameModel.Player.OnShoot();
		Assert.False(stickman.IsFriendlyToPlayer);
		Assert.Equal(4.27f, Named("HitZone").transform.localScale.x);
		Assert.Same(GameModel.Player.transform, Get<Transform>(stickman, "_target"));
	}

	[Fact]
	public void Stickman()
	{
		Player(Vector3.zero);
		EnemyStickman stickman = Spawn<EnemyStickman>("Game/Enemy", new Vector3(0f, 0f, 30f));
		EngineHost.Run(0.05f);
		WeaponTypes weapon = Get<WeaponTypes>(stickman, "_weapon");
		Assert.DoesNotContain(weapon, new[] { WeaponTypes.None, WeaponTypes.Sniper });
		Assert.True(Named(weapon.ToString()).activeSelf);
		// Starting at z 30, the stickman must pass z 14 within six seconds and have hurt the
		// player on the way.
		EngineHost.Run(6f);
		Assert.True(stickman.transform.position.z < 14f);
		Assert.True(GameModel.Health < 1f);
		Assert.Contains(GameModel.EnemiesList, e => e == stickman);

		// Placed at z 15, the stickman is killed by two Pistol1 shots, which counts one kill and
		// leaves one ragdoll and one dropped pickup of its own weapon.
		stickman.transform.position = new Vector3(0f, 0f, 15f);
		GameModel.ActiveWeapon = WeaponTypes.Pistol1;
		GameModel.Player.OnShoot();
		GameModel.Player.OnShoot();
		Assert.Equal(1, GameModel.StickmenKilled);
		Assert.Equal(1, GameModel.Kills);
		Assert.DoesNotContain(GameModel.EnemiesList, e => e == stickman);
		Assert.Equal(1, Count("Ragdoll(Clone)"));
		Assert.Equal(1, Count("Pickup" + weapon + "(Clone)DROPPED!!"));
		// Right after the kill the stickman is only queued for destruction; it compares equal to
		// null only after the next frame.
		EngineHost.Frame();
		Assert.True(stickman == null);
	}

	[Fact]
	public void StickmanShootsAHostileInRangeAndSight()
	{
		Player(new Vector3(0f, 0f, -100f));
		EnemyStickman stickman = Spawn<EnemyStickman>("Game/Enemy", Vector3.zero);
		EnemyStickmanZombie zombie = Spawn<EnemyStickmanZombie>("Game/EnemyZombie", new Vector3(0f, 0f, 1f));
		EngineHost.Run(0.05f);
		// The player at z -100 is far off and the zombie is one unit away, so the explicit search
		// makes the zombie the target; within a second it is either destroyed or below half
		// health.
		stickman.FindClosestTarget();
		EngineHost.Run(1f);
		Assert.True(zombie == null || Get<float>(zombie, "_health") < 0.5f);
	}

	[Fact]
	public void StickmanShootsOnlyInRangeAndSight()
	{
		Player(Vector3.zero);
		EnemyStickman stickman = Spawn<EnemyStickman>("Game/Enemy", new Vector3(0f, 0f, 5f));
		EngineHost.Run(0.05f);
		EngineHost.Set(stickman, "_weapon", WeaponTypes.Pistol1);
		EngineHost.Set(stickman, "_playerRadiusShoot", 10f);
		Animation top = Get<Animation>(stickman, "_characterAnimationTop");
		EngineHost.Run(1.5f);
		// Frames are stepped until the pistol shot animation is back at time 0, so no shot is
		// under way when the player is moved 35 units off, beyond the forced radius of 10.
		while (top["ShootPistol"].time != 0f)
		{
			EngineHost.Frame();
		}
		float health = GameModel.Health;
		GameModel.Player.transform.position = new Vector3(0f, 0f, -30f);
		EngineHost.Frame();
		Assert.Equal(health, GameModel.Health);

		// A wall in a group of walls blocks the sight line.
		stickman.transform.position = new Vector3(0f, 0f, -20f);
		// With zero speed the stickman stays at z -20, and the 20 by 20 by 1 wall at z -25 lies
		// between it and the player at z -30.
		stickman.GetComponent<NavMeshAgent>().speed = 0f;
		GameObject wall = new GameObject("Wall");
		wall.transform.parent = new GameObject("Walls").transform;
		wall.transform.position = new Vector3(0f, 0f, -25f);
		wall.transform.localScale = new Vector3(20f, 20f, 1f);
		wall.AddComponent<BoxCollider>();
		health = GameModel.Health;
		EngineHost.Run(2f);
		Assert.Equal(health, GameModel.Health);
	}

	[Fact]
	public void ZombieAndMeleeStickman()
	{
		Player(Vector3.zero);
		EnemyStickmanZombie zombie = Spawn<EnemyStickmanZombie>("Game/EnemyZombie", new Vector3(0f, 0f, 10f));
		EnemyStickmanZombie far = Spawn<EnemyStickmanZombie>("Game/EnemyZombie", new Vector3(0f, 0f, 260f));
		EngineHost.Run(8f);
		Assert.True(Vector3.Distance(zombie.transform.position, Vector3.zero) <= 3f);
		Assert.True(GameModel.Health < 1f);
		// Passing true here counts the kill, unlike the false used in
		// EnemyDiesOnlyBelowZeroHealth, where Kills stays 0.
		zombie.GetDamage(1f, true);
		Assert.Equal(1, GameModel.ZombiesKilled);
		Assert.Equal(1, Count("RagdollZombie(Clone)"));
		EngineHost.Run(3.5f);
		// The second zombie, spawned 260 units away, is gone 11.5 seconds after it appeared and
		// leaves the enemy list empty.
		Assert.True(far == null);
		Assert.Empty(GameModel.EnemiesList);

		GameModel.StartGame();
		EnemyStickmanMelee melee = Spawn<EnemyStickmanMelee>("Game/EnemyMelee", new Vector3(0f, 0f, 10f));
		EngineHost.Run(8f);
		Assert.True(GameModel.Health < 1f);
		// The melee stickman carries exactly one of the two weapons, and that weapon outlives its
		// owner and gains a Rigidbody.
		GameObject weapon = new[] { Named("Bat"), Named("Axe") }.Single(w => w != null);
		melee.GetDamage(1f, true);
		EngineHost.Frame();
		Assert.True(melee == null);
		Assert.Equal(1, Count("Ragdoll(Clone)"));
		Assert.True(weapon != null);
		Assert.NotNull(weapon.GetComponent<Rigidbody>());
	}

	[Fact]
	public void SpiderAndLavaBall()
	{
		Player(Vector3.zero);
		EnemySpider spider = Spawn<EnemySpider>("Game/Spider", new Vector3(0f, 0f, 30f));
		EngineHost.Run(8f);
		Assert.True(spider.transform.position.z <= 17f);
		Assert.True(Count("LavaBall(Clone)") > 0);
		float z = spider.transform.position.z;
		GameModel.Player.transform.position = new Vector3(0f, 0f, -40f);
		EngineHost.Run(3f);
		Assert.True(spider.transform.position.z < z - 5f);
		GameModel.Player.transform.position = Vector3.zero;
		Object.Destroy(spider.gameObject);
		foreach (GameObject ball in EngineHost.Objects.Where(go => go.name == "LavaBall(Clone)").ToList())
		{
			Object.Destroy(ball);
		}
		// One frame applies the queued destructions before StartGame resets the model for the lava
		// ball phase.
		EngineHost.Frame();
		GameModel.StartGame();

		Spawn<LavaBall>("Game/LavaBall", new Vector3(0f, 0f, 3f));
		// The ball must explode between 6.9 and 7.1 seconds after spawning, hurting the player,
		// and the explosion must be gone by 8.2 seconds.
		EngineHost.Run(6.9f);
		Assert.Equal(1f, GameModel.Health);
		Assert.Equal(0, Count("ExplosionLavaBall(Clone)"));
		EngineHost.Run(0.2f);
		Assert.Equal(0, Count("LavaBall(Clone)"));
		Assert.Equal(1, Count("ExplosionLavaBall(Clone)"));
		Assert.True(GameModel.Health < 1f);
		EngineHost.Run(1.1f);
		Assert.Equal(0, Count("ExplosionLavaBall(Clone)"));
	}

	[Fact]
	public void ThePlayer()
	{
		StickmanController player = Player(Vector3.zero);
		GameFactory.CreateWeaponPickup(WeaponTypes.MachineGun, new Vector3(5f, 1f, 0f));
		// One second of full horizontal input moves the player from x 0 to x 10 and leaves it
		// facing plus x.
		EngineHost.Hold("Horizontal", 1f);
		EngineHost.Run(1f);
		EngineHost.Hold("Horizontal", 0f);
		Assert.Equal(10f, player.transform.position.x, 1);
		Assert.Equal(1f, player.transform.forward.x, 3);

		EnemyStickmanZombie zombie = Spawn<EnemyStickmanZombie>("Game/EnemyZombie", new Vector3(25f, 0f, 0f));
		EngineHost.Run(0.05f);
		// One unit of ammo is spent by a single shot, which takes 0.3 of the zombie's 0.5 health;
		// a second shot with no ammo does nothing, and after a refill the third shot leaves the
		// zombie at -0.1 and kills it.
		GameModel.Ammo = 1f;
		player.OnShoot();
		Assert.Equal(0f, GameModel.Ammo);
		Assert.Equal(0.5f - 0.3f, Get<float>(zombie, "_health"), 3);
		player.OnShoot();
		Assert.Equal(0.5f - 0.3f, Get<float>(zombie, "_health"), 3);
		GameModel.Ammo = 1f;
		player.OnShoot();
		Assert.Equal(1, GameModel.Kills);
		Assert.Equal(1, GameModel.ZombiesKilled);
	}

	[Fact]
	public void LevelEnemySpawner()
	{
		new GameObject("LevelEnemySpawner").AddComponent<LevelEnemySpawner>();
		EngineHost.Frame();
		Assert.Equal(1, Count("Enemy(Clone)"));
		EngineHost.Run(9.9f);
		Assert.Equal(1, Count("Enemy(Clone)"));
		// After 9.9 seconds there is still one enemy; by 19.6 seconds a second has been spawned.
		EngineHost.Run(9.7f);
		Assert.Equal(2, Count("Enemy(Clone)"));
	}

	[Fact]
	public void EnemyDiesOnlyBelowZeroHealth()
	{
		EnemyStickman stickman = Spawn<EnemyStickman>("Game/Enemy", Vector3.zero);
		EngineHost.Frame();
		// A hit of 1 leaves no ragdoll, the extra 0.01 produces one, and a further hit on the dead
		// enemy adds no second ragdoll.
		stickman.GetDamage(1f, false);
		Assert.Equal(0, Count("Ragdoll(Clone)"));
		stickman.GetDamage(0.01f, false);
		Assert.Equal(1, Count("Ragdoll(Clone)"));
		stickman.GetDamage(1f, false);
		Assert.Equal(1, Count("Ragdoll(Clone)"));
		Assert.Equal(0, GameModel.Kills);
	}

	[Fact]
	public void FindClosestTargetPrefersTheNearerAndNeverThePlayerForAFriend()
	{
		Player(Vector3.zero);
		EnemyStickman stickman = Spawn<EnemyStickman>("Game/Enemy", new Vector3(0f, 0f, 10f));
		EnemyStickmanZombie zombie = Spawn<EnemyStickmanZombie>("Game/EnemyZombie", new Vector3(0f, 0f, 30f));
		EngineHost.Run(0.05f);
		// The zombie at z 30 is 20 units from the stickman and 30 from the player, so it picks the
		// stickman; the stickman is 10 from the player and 20 from the zombie, so it picks the
		// player until it is made friendly.
		zombie.FindClosestTarget();
		Assert.Same(stickman.transform, Get<Transform>(zombie, "_target"));
		stickman.FindClosestTarget();
		Assert.Same(GameModel.Player.transform, Get<Transform>(stickman, "_target"));
		EngineHost.Set(stickman, "_friendlyToPlayer", true);
		stickman.FindClosestTarget();
		Assert.Same(zombie.transform, Get<Transform>(stickman, "_target"));
	}
}
