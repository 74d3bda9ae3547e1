// The editor's part, in code: the scenes and prefabs built from the game's components and wired as the
// editor would, with the art left blank (empty objects).
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Scenes
{
	// What the screen shows: panels, bars and texts, read out after each command.
	private static readonly List<Object> _shown = new List<Object>();

	public static void Register()
	{
		EngineHost.RegisterScene("Survival", Survival);
		EngineHost.RegisterScene("Levels", Levels);
		EngineHost.RegisterScene("Menu", Menu);
		for (int n = 1; n <= GameModel.LevelIndexMax; n++)
		{
			int level = n;
			EngineHost.RegisterScene("Level" + n, () => Level(level));
		}
		EngineHost.RegisterPrefab("Music", () => Add<AudioSource>(Obj("Music")).gameObject);
		EngineHost.RegisterPrefab("Game/Enemy", Stickman);
		EngineHost.RegisterPrefab("Game/EnemyMelee", Melee);
		EngineHost.RegisterPrefab("Game/EnemyZombie", Zombie);
		EngineHost.RegisterPrefab("Game/Spider", Spider);
		EngineHost.RegisterPrefab("Game/LavaBall", LavaBall);
		EngineHost.RegisterPrefab("Game/ExplosionLavaBall", () => Hurting(Effect("ExplosionLavaBall", 1f), 6f));
		foreach (string effect in new[] { "Game/Pickup", "Game/ZombieBloodImpact", "Game/BloodImpact", "Game/BulletImpact",
			"Game/WeaponPickups/SpawnPickup", "TextEffects/GoodKill", "TextEffects/DoubleKill", "TextEffects/TripleKill", "TextEffects/MegaKill" })
		{
			EngineHost.RegisterPrefab(effect, () => Effect(effect, 1f));
		}
		foreach (string ragdoll in new[] { "Game/Ragdoll", "Game/RagdollZombie", "Game/SpiderRagdoll" })
		{
			EngineHost.RegisterPrefab(ragdoll, () => Effect(ragdoll, 15f));
		}
		foreach (WeaponTypes weapon in Enum.GetValues(typeof(WeaponTypes)))
		{
			EngineHost.RegisterPrefab("Game/WeaponPickups/Pickup" + weapon, () => Trigger<WeaponPickup>(Floating("Pickup" + weapon), 2f, "_weapon", weapon).gameObject);
		}
		foreach (FoodTypes food in Enum.GetValues(typeof(FoodTypes)))
		{
			EngineHost.RegisterPrefab("Game/FoodPickups/Pickup" + food, () => Trigger<FoodPickup>(Obj("Pickup" + food), 1.5f).gameObject);
		}
	}

	/// <summary>
	/// One line of what the screen shows: time, bars, texts, active panels, enemies, and the player with
	/// the nearest enemy's direction and distance.
	/// </summary>
	public static string Screen()
	{
		_shown.RemoveAll(o => o == null);
		List<string> parts = new List<string> { Application.loadedLevelName + " t=" + Time.timeSinceLevelLoad.ToString("0.0") };
		foreach (Object shown in _shown)
		{
			if (shown is Slider bar && bar.gameObject.activeInHierarchy)
			{
				parts.Add(bar.gameObject.name + "=" + bar.value.ToString("0.00"));
			}
			else if (shown is Text text && text.gameObject.activeInHierarchy && !string.IsNullOrEmpty(text.text))
			{
				parts.Add(text.gameObject.name + "=\"" + text.text.Replace(Environment.NewLine, " ") + "\"");
			}
			else if (shown is TextMeshProUGUI killText && killText.gameObject.activeInHierarchy)
			{
				parts.Add(killText.gameObject.name + "=\"" + killText.text + "\"");
			}
		}
		parts.Add("panels: " + string.Join(",", _shown.OfType<GameObject>().Where(go => go.activeInHierarchy).Select(go => go.name)));
		List<EnemyBase> enemies = (GameModel.EnemiesList ?? new List<EnemyBase>()).Where(e => e != null).ToList();
		parts.Add("enemies: " + enemies.Count);
		if (GameModel.Player != null)
		{
			Vector3 position = GameModel.Player.transform.position;
			parts.Add("player " + position);
			EnemyBase nearest = enemies.OrderBy(e => Vector3.Distance(e.transform.position, position)).FirstOrDefault();
			if (nearest != null)
			{
				Vector3 toEnemy = nearest.transform.position - position;
				string[] compass = { "N", "NE", "E", "SE", "S", "SW", "W", "NW" };
				double bearing = Math.Atan2(toEnemy.x, toEnemy.z) * 180.0 / Math.PI;
				parts.Add("nearest " + nearest.GetType().Name + " " + compass[(int)Math.Round((bearing + 360.0) / 45.0) % 8] + " " + toEnemy.magnitude.ToString("0.0"));
			}
		}
		return string.Join(" | ", parts);
	}

	private static void Survival()
	{
		_shown.Clear();
		GameObject controller = Obj("GameController");
		Camera camera = Add<Camera>(Obj("Main Camera"));
		GameObject player = Player();
		GameObject canvas = Obj("Canvas");
		GameObject game = Show(Obj("UIGame", canvas));
		GameObject over = Show(Obj("UIGameOver", canvas, false));
		GameObject pause = Show(Obj("UIGamePause", canvas, false));
		GameObject banner = Show(Obj("BannerPrivacy", canvas));
		Add<GameOverUI>(over, "_secondsAmountText", Label("Seconds", over), "_highScoreText", Label("HighScore", over),
			"_newRecordText", Show(Obj("NewRecord", over)), "_playLevelsText", Label("PlayLevels", over));
		GameUIView view = Add<GameUIView>(canvas, "_healthBar", Bar("Health", game), "_foodBar", Bar("Food", game),
			"_foodBarEmpty", Show(Obj("FoodEmpty", game)), "_textTimeSurvived", Label("TimeSurvived", game), "_ammoBar", Bar("Ammo", game),
			"_uiGame", game, "_uiGameOver", over, "_weaponShootButton", Show(Obj("ShootButton", game)), "_bannerPrivacy", banner,
			"_uiGamePause", pause, "_labelStickmanKills", Add<KillsStatsLabel>(Obj("StickmenKills", game), "_text", Label("StickmenKilled", game)),
			"_labelZombieKills", Add<KillsStatsLabel>(Obj("ZombieKills", game), "_text", Label("ZombiesKilled", game)),
			"_friendlySpeechAnimator", Add<Animator>(Obj("FriendlySpeech", game)), "_imageFriendlySpeech", Add<Image>(Obj("FriendlySpeechImage", game)),
			"_textVersion", Label("Version", canvas));
		Add<PrivacyPolicy>(canvas, "_banner", banner);
		GameObject textFx = Obj("TextFx", canvas, false);
		Add<GameTextsEffects>(Obj("GameTextsEffects", canvas), "TextAnimator", Add<Animator>(textFx),
			"Text", Show(Add<TextMeshProUGUI>(Obj("KillText", textFx, false))),
			"TextParams", new[] { "Good Kill", "Double Kill", "Triple Kill", "Mega Kill", "Monster Kill" }.Select(t => new TextEffectParams { Texts = new[] { t, t + "!" } }).ToArray(),
			"_colors", new[] { new Color(1f, 0.8f, 0f, 1f), new Color(1f, 0.3f, 0f, 1f) });
		Transform[] spawnPoints = Enumerable.Range(0, 24).Select(i => At(Obj("SpawnPoint" + i), Ring(i * 15f, 30f * (1 << (i % 3))))).ToArray();
		EnemySpawner spawner = Add<EnemySpawner>(Obj("EnemySpawner"), "_positions", spawnPoints, "_camera", camera, "_pointToSpawn", spawnPoints[0]);
		PlayerSpawnPositions playerPositions = Add<PlayerSpawnPositions>(Obj("PlayerSpawnPositions"), "Positions",
			new[] { At(Obj("PlayerSpawn0"), Vector3.zero), At(Obj("PlayerSpawn1"), new Vector3(3f, 0f, -3f)), At(Obj("PlayerSpawn2"), new Vector3(-3f, 0f, 3f)) });
		Add<GameController>(controller, "_gameView", view, "_enemySpawner", spawner, "_musicPrefab", Resources.Load("Music"),
			"_player", player.transform, "_playerPositions", playerPositions);
		At(Add<FoodSpawner>(Obj("FoodSpawner")).gameObject, new Vector3(12f, 0f, 0f));
		GameObject healthSpawner = At(Obj("HealthSpawner"), new Vector3(-12f, 0f, 0f)).gameObject;
		GameObject health = Obj("HealthPickup", healthSpawner);
		Trigger<HealthPickup>(health, 1.5f, "_heart", Add<Animator>(health));
		Add<HealthSpawner>(healthSpawner, "_health", health);
	}

	private static void Levels()
	{
		_shown.Clear();
		GameObject controller = Obj("GameControllerLevels");
		GameObject player = Player();
		GameObject canvas = Obj("Canvas");
		GameObject game = Show(Obj("UIGame", canvas));
		GameObject banner = Show(Obj("BannerPrivacy", canvas));
		GameUIViewLevels view = Add<GameUIViewLevels>(canvas, "_healthBar", Bar("Health", game), "_textTimeSurvived", Label("TimeSurvived", game),
			"_ammoBar", Bar("Ammo", game), "_uiGame", game, "_uiGameOver", Show(Obj("UIGameOver", canvas, false)), "_uiGameWin", Show(Obj("UIGameWin", canvas, false)),
			"_uiGameComplete", Show(Obj("UIGameComplete", canvas, false)), "_uiGamePause", Show(Obj("UIGamePause", canvas, false)),
			"_weaponShootButton", Show(Obj("ShootButton", game)), "_bannerPrivacy", banner);
		GameObject lighting = Obj("Lighting");
		GameObject[] lights = Enum.GetNames(typeof(LevelLightingStyle)).Select(style => Show(Obj(style + "Light", lighting, false))).ToArray();
		Add<GameControllerLevels>(controller, "_gameView", view, "_musicPrefab", Resources.Load("Music"),
			"_player", player.transform, "_applyLevelSettings", Add<ApplyLevelSettings>(lighting, "_lightings", lights));
	}

	private static void Level(int n)
	{
		Console.WriteLine("Loading Level" + n + " beside " + Application.loadedLevelName);
		Add<LevelSettings>(Obj("LevelSettings"), "LightingStyle", (LevelLightingStyle)(n % 3));
		Object.Instantiate(Resources.Load("Game/Enemy"), new Vector3(-10f, 0f, 30f), Quaternion.identity);
		Object.Instantiate(Resources.Load("Game/EnemyMelee"), new Vector3(10f, 0f, 30f), Quaternion.identity);
		Object.Instantiate(Resources.Load("Game/EnemyZombie"), new Vector3(0f, 0f, 40f), Quaternion.identity);
		Object.Instantiate(Resources.Load("Game/Spider"), new Vector3(0f, 0f, 50f), Quaternion.identity);
		Add<LevelEnemySpawner>(At(Obj("LevelEnemySpawner"), new Vector3(0f, 0f, 60f)).gameObject, "_camera", Add<Camera>(Obj("LevelCamera")));
		Trigger<GameFinishTrigger>(At(Obj("Finish"), new Vector3(0f, 0f, 80f)).gameObject, 4f);
		Trigger<GameHealthDecreaseTrigger>(At(Obj("Lava"), new Vector3(0f, 0f, 15f)).gameObject, 3f).transform.localScale = new Vector3(20f, 3f, 3f);
		Trigger<GameRestartTrigger>(At(Obj("Restart"), new Vector3(0f, 0f, -40f)).gameObject, 4f);
		GameObject gate = At(Obj("Gate"), new Vector3(0f, 0f, 70f)).gameObject;
		GameObject button = At(Obj("SceneButton"), new Vector3(8f, 0f, 5f)).gameObject;
		Trigger<SceneButton>(button, 2f, "_button", Add<Animator>(button), "_activator", Add<GateActivator>(gate, "_animator", Add<Animator>(gate)),
			"_audio", Add<AudioSource>(button), "_rendererRed", Add<Renderer>(Obj("Red", button)), "_rendererGreen", Add<Renderer>(Obj("Green", button)));
		GameObject sign = At(Obj("Sign"), new Vector3(5f, 0f, 20f)).gameObject;
		Add<LookAtStickman>(sign);
		Add<SetRandomTextTk2d>(sign, "_texts", new[] { "Go!", "Run!" }, "_renderer", Add<Renderer>(sign));
		Object.Instantiate(Resources.Load("Game/WeaponPickups/PickupMachineGun"), new Vector3(0f, 1f, 8f), Quaternion.identity);
		Add<PreloadStuff>(Obj("PreloadStuff"), "_textures", new[] { new Texture2D() });
	}

	private static void Menu()
	{
		_shown.Clear();
		Add<MainMenuController>(Obj("MainMenu"), "_levelMenu", Show(Obj("LevelMenu", null, false)));
	}

	public static GameObject Player()
	{
		GameObject player = Obj("Player");
		player.tag = "Player";
		Add<StickmanController>(player, "cc", Add<CharacterController>(player));
		return player;
	}

	private static GameObject Stickman()
	{
		GameObject enemy = Obj("Enemy");
		string[] weapons = Enum.GetNames(typeof(WeaponTypes));
		Add<EnemyStickman>(enemy, "Team", 1, "_agent", Add<NavMeshAgent>(enemy), "_characterAnimationTop", Add<Animation>(Obj("Top", enemy)),
			"_characterAnimationLegs", Add<Animation>(Obj("Legs", enemy)),
			"_weaponsView", Add<StickmanWeaponsView>(enemy, "_weapons", weapons.Select(w => Obj(w, enemy)).ToArray(), "_firingEffects", weapons.Select(w => Obj(w + "Fire", enemy)).ToArray()),
			"_sounds", Sounds(enemy), "_weaponDropPos", At(Obj("WeaponDrop", enemy), new Vector3(0f, 1f, 1f)), "_enemyHitZone", HitZone(enemy, 4.27f),
			"_friendSpeechAnimator", Add<Animator>(Obj("FriendSpeech", enemy)), "BloodPoint", Obj("BloodPoint", enemy).transform);
		return enemy;
	}

	private static GameObject Melee()
	{
		GameObject enemy = Obj("EnemyMelee");
		Add<EnemyStickmanMelee>(enemy, "Team", 1, "_agent", Add<NavMeshAgent>(enemy, "speed", 5f), "_characterAnimation", Add<Animation>(enemy),
			"_weapons", new[] { Obj("Bat", enemy), Obj("Axe", enemy) });
		HitZone(enemy, 3f);
		return enemy;
	}

	private static GameObject Zombie()
	{
		GameObject enemy = Obj("EnemyZombie");
		Add<EnemyStickmanZombie>(enemy, "Team", 0, "_agent", Add<NavMeshAgent>(enemy), "_characterAnimation", Add<Animation>(enemy));
		HitZone(enemy, 3f);
		return enemy;
	}

	private static GameObject Spider()
	{
		GameObject enemy = Obj("Spider");
		Add<EnemySpider>(enemy, "Team", 0, "_agent", Add<NavMeshAgent>(enemy, "speed", 4f), "_characterAnimation", Add<Animation>(enemy),
			"_sounds", Sounds(enemy), "_lavaBallPos", At(Obj("LavaBallPos", enemy), new Vector3(0f, 0.5f, 1f)), "_attackDistMin", 8f, "_attackDistMax", 15f);
		HitZone(enemy, 3f);
		return enemy;
	}

	private static GameObject LavaBall()
	{
		GameObject ball = Obj("LavaBall");
		Add<LavaBall>(ball);
		Add<Rigidbody>(ball);
		return Hurting(ball, 1f);
	}

	private static GameObject Hurting(GameObject go, float size)
	{
		return Trigger<GameHealthDecreaseTrigger>(go, size).gameObject;
	}

	private static GameObject Effect(string path, float seconds)
	{
		return Add<DestroyAfterTime>(Obj(path.Substring(path.LastIndexOf('/') + 1)), "TimerMax", seconds).gameObject;
	}

	private static GameObject Floating(string name)
	{
		GameObject go = Obj(name);
		Add<Animator>(go);
		Add<SetRandomWeaponAnimationTime>(go);
		return go;
	}

	private static StickmanSounds Sounds(GameObject owner)
	{
		return Add<StickmanSounds>(owner, "_weaponSounds", Enum.GetNames(typeof(WeaponTypes)).Select(w => Add<AudioSource>(Obj(w + "Sound", owner))).ToArray());
	}

	private static Transform HitZone(GameObject owner, float width)
	{
		GameObject zone = Obj("HitZone", owner);
		zone.transform.localScale = new Vector3(width, 5f, width);
		Add<BoxCollider>(zone);
		return zone.transform;
	}

	private static T Trigger<T>(GameObject go, float size, params object[] fields) where T : MonoBehaviour, new()
	{
		go.transform.localScale = Vector3.one * size;
		Add<BoxCollider>(go, "isTrigger", true);
		return Add<T>(go, fields);
	}

	private static Slider Bar(string name, GameObject panel)
	{
		GameObject bar = Obj(name, panel);
		return Show(Add<Slider>(bar, "fillRect", Add<RectTransform>(Obj(name + "Fill", bar))));
	}

	private static Text Label(string name, GameObject panel)
	{
		return Show(Add<Text>(Obj(name, panel)));
	}

	private static T Show<T>(T shown) where T : Object
	{
		_shown.Add(shown);
		return shown;
	}

	private static Vector3 Ring(float degrees, float radius)
	{
		return Quaternion.Euler(0f, degrees, 0f) * Vector3.forward * radius;
	}

	private static Transform At(GameObject go, Vector3 position)
	{
		go.transform.position = position;
		return go.transform;
	}

	private static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
		}
		go.SetActive(active);
		return go;
	}

	private static T Add<T>(GameObject go, params object[] fields) where T : Component, new()
	{
		T component = go.AddComponent<T>();
		for (int i = 0; i < fields.Length; i += 2)
		{
			EngineHost.Set(component, (string)fields[i], fields[i + 1]);
		}
		return component;
	}
}
