using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class SurvivalTests : SceneTest
{
	[Fact]
	public void SurvivalStart()
	{
		Application.LoadLevel("Survival");
		EngineHost.Run(0.05f);
		Assert.True(GameModel.DifficultyModeSet);
		Assert.Contains("Set Difficulty = " + GameModel.GetDifficultyName(), Log.ToString());
		// Every survival load counts one launch: 2, then 3 after the reload.
		Assert.Equal(2, GameModel.AppLaunchCount);
		Assert.Equal(1f, GameModel.Health);
		Assert.Contains(Named("PlayerSpawnPositions").GetComponent<PlayerSpawnPositions>().Positions,
			point => Vector3.Distance(point.position, GameModel.Player.transform.position) < 0.001f);
		// Music stays single across reloads.
		Assert.Equal(1, Count("Music"));
		Assert.True(Count("EnemyZombie(Clone)Index") + Count("Enemy(Clone)Index") > 0);
		// The shoot button shows only once the pistol is given, between 0.05 and 0.15 s.
		Assert.False(Shown("ShootButton"));
		EngineHost.Run(0.1f);
		Assert.Equal(WeaponTypes.Pistol1, GameModel.ActiveWeapon);
		Assert.True(Shown("ShootButton"));

		Application.LoadLevel("Survival");
		EngineHost.Run(0.05f);
		// The difficulty is logged once over two loads.
		Assert.Single(Log.ToString().Split('\n'), line => line.StartsWith("Log event") && line.Contains("Set Difficulty"));
		Assert.Equal(3, GameModel.AppLaunchCount);
		Assert.Equal(1, Count("Music"));
	}

	[Fact]
	public void SurvivalLoop()
	{
		Load("Survival");
		EngineHost.Run(1.5f);
		Assert.Equal("Survived" + Environment.NewLine + "1.5", Label("TimeSurvived").text);
		// Food drains 0.009 per second: 1 - 1.5 × 0.009 = 0.9865 after 1.5 s.
		Assert.Equal(1f - 1.5f * 0.009f, GameModel.Food, 2);
		Assert.Equal(GameModel.Food, Named("Food").GetComponent<Slider>().value);
		GameModel.Food = 0.0125f;
		EngineHost.Run(0.25f);
		// Health holds at 0.25 s and falls by 0.5 s, when the empty icon replaces the fill.
		Assert.Equal(1f, GameModel.Health);
		Assert.True(Shown("FoodFill"));
		EngineHost.Run(0.25f);
		Assert.True(GameModel.Health < 1f);
		Assert.False(Shown("FoodFill"));
		Assert.True(Shown("FoodEmpty"));
	}

	[Fact]
	public void SurvivalGameOver()
	{
		Load("Survival");
		EngineHost.Run(1f);
		GameModel.DecreaseHealthByAttack(1f);
		string log = Log.ToString();
		Assert.Contains("ShowInterstialGameOverSurvival", log);
		Assert.Contains("GameOverAction", log);
		Assert.Contains("Flurry: end v1.06  ( Hard ) GameProgress", log);
		Assert.Contains("Flurry: TimeSurvived TimeSurvived=", log);
		Assert.False(Shown("UIGame"));
		Assert.True(GameModel.NewHighScore);
		// The first finished run is always a new high score.
		Assert.Equal(GameModel.TimeSurvived, GameModel.HighScore);
		Assert.False(Object.FindObjectOfType<EnemySpawner>().enabled);
		// The game over screen appears between 0.9 and 1.1 s after death.
		EngineHost.Run(0.9f);
		Assert.False(Shown("UIGameOver"));
		EngineHost.Run(0.2f);
		Assert.True(Shown("UIGameOver"));
		Assert.Equal(GameModel.TimeSurvived.ToString("#0.0") + " Seconds", Label("Seconds").text);
		Assert.Equal("Your Top Score: " + GameModel.HighScore.ToString("#0.0") + " seconds", Label("HighScore").text);
		Assert.Equal("15 Levels", Label("PlayLevels").text);
		Assert.True(Shown("NewRecord"));
		Assert.False(Shown("BannerPrivacy"));

		GameController old = Object.FindObjectOfType<GameController>();
		old.OnRestart();
		// The old controller compares equal to null right after OnRestart, before any frame.
		Assert.True(old == null);
		EngineHost.Frame();
		Assert.True(Shown("UIGame"));
		Assert.False(GameModel.NewHighScore);
	}

	[Fact]
	public void SurvivalButtons()
	{
		Load("Survival");
		EngineHost.Run(0.2f);
		GameController controller = Object.FindObjectOfType<GameController>();
		controller.OnPauseGame();
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Shown("UIGamePause"));
		Assert.True(Shown("BannerPrivacy"));
		Assert.False(Shown("UIGame"));
		float survived = GameModel.TimeSurvived;
		EngineHost.Run(1f);
		// Time survived does not advance while paused.
		Assert.Equal(survived, GameModel.TimeSurvived);
		controller.OnUnPauseGame();
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Shown("UIGame"));
		Assert.False(Shown("UIGamePause"));

		Object.FindObjectOfType<GameUIView>().OnButtonVersion();
		Assert.Equal("v1.06 GooglePlay", Label("Version").text);

		controller.OnRestart();
		// A restart in Survival counts one attempt; loading the menu resets the count to 0.
		Assert.Equal(1, GameModel.LevelAttempts);
		Assert.Equal("Survival", Application.loadedLevelName);
		Object.FindObjectOfType<GameController>().OnLoadMenu();
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal(0, GameModel.LevelAttempts);
		EngineHost.Frame();
		Assert.False(Shown("LevelMenu"));

		Load("Survival");
		// Going to levels loads the menu with the level menu open, then clears the flag.
		Object.FindObjectOfType<GameController>().OnLoadLevels();
		EngineHost.Frame();
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.True(Shown("LevelMenu"));
		Assert.False(MainMenuController.LoadLevelMenuOnStart);

		Load("Survival");
		EngineHost.Press(KeyCode.Escape);
		EngineHost.Frame();
		// Escape in Survival quits the application.
		Assert.True(EngineHost.QuitCalled);
	}

	[Fact]
	public void EnemyWaves()
	{
		Load("Survival");
		EngineHost.Run(0.05f);
		Vector3 player = GameModel.Player.transform.position;
		float[] distances = Spawned().Select(e => Vector3.Distance(e.transform.position, player)).ToArray();
		// At least 20 enemies spawn between 10 and 80 units away, none nearer than 10 or beyond
		// 160.
		Assert.True(distances.Count(d => d > 10f && d < 80f) >= 20);
		Assert.All(distances, d => Assert.InRange(d, 10f, 160f));
		Assert.Contains(Spawned(), e => e is EnemyStickman);
		Assert.Contains(Spawned(), e => e is EnemyStickmanZombie);

		EngineHost.Run(0.5f);
		foreach (EnemyBase enemy in GameModel.EnemiesList.ToList())
		{
			enemy.OnDie(false);
		}
		Assert.Empty(GameModel.EnemiesList);
		EngineHost.Run(0.2f);
		// Within 0.2 s of the list emptying a new wave of at least 10 comes.
		Assert.True(GameModel.EnemiesList.Count >= 10);
	}

	[Fact]
	public void EnemySpawnerHoldsTheFirstWaveBackInEasyModeAndClampsItsTimer()
	{
		GameModel.IsEasyMode = true;
		Load("Survival");
		EngineHost.Run(0.05f);
		// Easy mode holds the first wave to 1 to 10 enemies; after 14 zombie kills it is full, 20
		// or more.
		Assert.InRange(Spawned().Length, 1, 10);
		GameModel.ZombiesKilled = 14;
		Load("Survival");
		EngineHost.Run(0.05f);
		Assert.True(Spawned().Length >= 20);

		EnemySpawner spawner = Object.FindObjectOfType<EnemySpawner>();
		GameModel.Kills = 5;
		// NextTimer is private, so it is called by reflection; with 5 kills the timer is 1.
		typeof(EnemySpawner).GetMethod("NextTimer", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(spawner, null);
		Assert.Equal(1f, Get<float>(spawner, "_timer"));
	}

	[Fact]
	public void FoodAndHealthPickups()
	{
		// The player starts far from both pickups so neither is taken yet.
		StickmanController player = Player(new Vector3(200f, 0f, 0f));
		new GameObject("FoodSpawner").AddComponent<FoodSpawner>();
		GameObject healthSpawner = new GameObject("HealthSpawner");
		healthSpawner.transform.position = new Vector3(0f, 0f, 20f);
		GameObject health = new GameObject("HealthPickup");
		health.transform.parent = healthSpawner.transform;
		health.transform.position = healthSpawner.transform.position;
		health.AddComponent<BoxCollider>().isTrigger = true;
		health.AddComponent<HealthPickup>();
		EngineHost.Set(healthSpawner.AddComponent<HealthSpawner>(), "_health", health);
		EngineHost.Frame();
		Assert.Equal(1, FoodPickups());
		Assert.Equal(1, Count("SpawnPickup"));

		// Something other than the player touching the pickups leaves them, and the spawners, as they are.
		GameObject weapon = new GameObject("Weapon");
		weapon.AddComponent<Rigidbody>();
		weapon.AddComponent<BoxCollider>();
		EngineHost.Frame();
		weapon.transform.position = healthSpawner.transform.position;
		EngineHost.Frame();
		Assert.True(health.activeSelf);
		// 50 s with nothing taken still leaves a single food pickup.
		EngineHost.Run(50f);
		Assert.Equal(1, FoodPickups());
		Object.Destroy(weapon);

		GameModel.Food = 0.9f;
		GameModel.DecreaseHealthByAttack(0.8f);
		player.transform.position = Vector3.zero;
		EngineHost.Frame();
		// Taking the food fills it to 1 and gives back some health.
		Assert.Equal(1f, GameModel.Food);
		Assert.InRange(GameModel.Health, 0.49f, 0.91f);
		Assert.Equal(0, FoodPickups());
		Assert.Contains("Pickup Food", Log.ToString());
		// No new food comes while the player stands on the spot; one comes once the player has
		// moved off.
		EngineHost.Run(50f);
		Assert.Equal(0, FoodPickups());
		player.transform.position = new Vector3(0f, 0f, 200f);
		EngineHost.Frame();
		Assert.Equal(1, FoodPickups());

		GameModel.DecreaseHealthByAttack(0.5f);
		float before = GameModel.Health;
		player.transform.position = healthSpawner.transform.position;
		EngineHost.Frame();
		// The health pickup heals between 0.29 and 0.81, hides, and returns within 50 s while the
		// player is away.
		Assert.InRange(GameModel.Health - before, 0.29f, 0.81f);
		Assert.False(health.activeSelf);
		player.transform.position = new Vector3(200f, 0f, 0f);
		EngineHost.Run(50f);
		Assert.True(health.activeSelf);
	}

	[Fact]
	public void KillTexts()
	{
		Load("Survival");
		EngineHost.Run(0.1f);
		Assert.False(Shown("KillText"));
		GameModel.OnKillEnemyInvoke();
		Assert.True(Shown("KillText"));
		Assert.StartsWith("Good Kill", Named("KillText").GetComponent<TextMeshProUGUI>().text);
		Assert.Equal("TextFx", EngineHost.AnimatorState(Named("TextFx").GetComponent<Animator>()));
		// Cleared by hand so the K key is seen to show a new kill text.
		Named("KillText").GetComponent<TextMeshProUGUI>().text = "";
		EngineHost.Press(KeyCode.K);
		EngineHost.Frame();
		Assert.StartsWith("Good Kill", Named("KillText").GetComponent<TextMeshProUGUI>().text);
	}

	[Fact]
	public void WeaponPickups()
	{
		Load("Survival");
		EngineHost.Run(0.2f);
		Assert.False(Shown("Ammo"));
		GameObject pickup = WalkOverWeapon(WeaponTypes.MachineGun);
		Assert.True(pickup == null);
		Assert.Equal(1, Count("Pickup(Clone)"));
		Assert.Equal(WeaponTypes.MachineGun, GameModel.ActiveWeapon);
		// The machine gun comes with 100 ammo, shown full on the slider.
		Assert.Equal(100f, GameModel.Ammo);
		Assert.True(Shown("Ammo"));
		Assert.Equal(1f, Named("Ammo").GetComponent<Slider>().value);
		Assert.True(Shown("ShootButton"));
	}

	[Fact]
	public void Hud()
	{
		Load("Survival");
		EngineHost.Run(0.2f);
		WalkOverWeapon(WeaponTypes.MachineGun);
		GameModel.Player.OnShoot();
		EngineHost.Frame();
		// One shot leaves 99 of 100 ammo: 0.99 on the slider.
		Assert.Equal(0.99f, Named("Ammo").GetComponent<Slider>().value, 3);
		GameModel.CollectWeaponInvoke(WeaponTypes.None);
		Assert.False(Shown("ShootButton"));

		GameModel.StickmenKilled = 1000;
		GameModel.OnKillStickmanInvoke();
		Assert.Equal("x1000", Label("StickmenKilled").text);
		// Four digits get font size 45, three get 80.
		Assert.Equal(45, Label("StickmenKilled").fontSize);
		GameModel.ZombiesKilled = 999;
		GameModel.OnKillZombieInvoke();
		Assert.Equal("x999", Label("ZombiesKilled").text);
		Assert.Equal(80, Label("ZombiesKilled").fontSize);

		// Health left at 0.005 hides the fill.
		GameModel.DecreaseHealthByAttack(GameModel.Health - 0.005f);
		GameModel.OnHealthChangedInvoke();
		Assert.False(Shown("HealthFill"));
	}

	private static int FoodPickups()
	{
		return EngineHost.Objects.Count(go => go.GetComponent<FoodPickup>() != null);
	}

	private static EnemyBase[] Spawned()
	{
		// Enemies made by the spawners carry "Index" in their names.
		return EngineHost.Objects.Where(go => go.name.Contains("Index")).Select(go => go.GetComponent<EnemyBase>()).ToArray();
	}
}
