using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class LevelsTests : SceneTest
{
	[Fact]
	public void Levels()
	{
		Load("Levels");
		EngineHost.Run(0.2f);
		// Level 10 is loaded beside the Levels scene.
		Assert.Contains("Loading Level10 beside Levels", Log.ToString());
		Assert.NotNull(Named("LevelSettings"));
		Assert.Equal(5, GameModel.EnemiesList.Count);
		Assert.True(Shown("EveningLight"));
		Assert.False(Shown("DayLight"));
		EngineHost.Run(1f);
		// The label shows 1.2 after 0.2 + 1 s.
		Assert.Equal("Survived" + Environment.NewLine + "1.2", Label("TimeSurvived").text);

		// Reaching z=80 wins level 10, pausing time and unlocking 11.
		GameModel.Player.transform.position = new Vector3(0f, 0f, 80f);
		EngineHost.Frame();
		Assert.True(Shown("UIGameWin"));
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(11, GameModel.LevelUnlocked);
		Object.FindObjectOfType<GameControllerLevels>().OnNextLevel();
		EngineHost.Run(0.2f);
		Assert.Equal(11, GameModel.LevelIndex);
		Assert.Contains("Loading Level11 beside Levels", Log.ToString());
		Assert.True(Shown("NightLight"));

		ClearEnemies();
		// With the enemies cleared the win comes between 6.5 and 7.1 s.
		EngineHost.Run(6.5f);
		Assert.False(Shown("UIGameWin"));
		EngineHost.Run(0.6f);
		Assert.True(Shown("UIGameWin"));
		Assert.Equal(12, GameModel.LevelUnlocked);

		GameModel.LevelIndex = 15;
		Object.FindObjectOfType<GameControllerLevels>().OnRestart();
		EngineHost.Run(0.2f);
		// Winning level 15 shows the completion screen and leaves LevelUnlocked at 12.
		GameModel.OnGameWinInvoke();
		Assert.True(Shown("UIGameComplete"));
		Assert.Equal(12, GameModel.LevelUnlocked);

		// Death while the win for a cleared level is still pending is a loss.
		Time.timeScale = 1f;
		Object.FindObjectOfType<GameControllerLevels>().OnRestart();
		EngineHost.Run(0.2f);
		ClearEnemies();
		// Dying 5 s after clearing, before the win is due, gives the game over screen between 0.9
		// and 1.1 s later and never the completion screen.
		EngineHost.Run(5f);
		GameModel.DecreaseHealthByAttack(1f);
		Assert.Contains("ShowInterstialGameOverLevels", Log.ToString());
		EngineHost.Run(0.9f);
		Assert.False(Shown("UIGameOver"));
		EngineHost.Run(0.2f);
		Assert.True(Shown("UIGameOver"));
		EngineHost.Run(1f);
		Assert.False(Shown("UIGameComplete"));
	}

	[Fact]
	public void LevelsEscapeAndButtons()
	{
		Load("Levels");
		EngineHost.Run(0.2f);
		EngineHost.Press(KeyCode.Escape);
		EngineHost.Frame();
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Shown("UIGamePause"));
		Assert.False(Shown("BannerPrivacy"));
		Object.FindObjectOfType<GameControllerLevels>().OnUnPauseGame();
		Assert.True(Shown("UIGame"));
		EngineHost.Press(KeyCode.Escape);
		EngineHost.Frame();
		// Escape while paused goes to the menu.
		EngineHost.Press(KeyCode.Escape);
		EngineHost.Frame();
		Assert.Equal("Menu", Application.loadedLevelName);

		Load("Levels");
		GameModel.LevelAttempts = 3;
		// A restart in Levels resets the attempt count to 0.
		Object.FindObjectOfType<GameControllerLevels>().OnRestart();
		Assert.Equal("Levels", Application.loadedLevelName);
		Assert.Equal(0, GameModel.LevelAttempts);
		Object.FindObjectOfType<GameControllerLevels>().OnLoadSurvival();
		Assert.Equal("Survival", Application.loadedLevelName);
		Load("Levels");
		Object.FindObjectOfType<GameControllerLevels>().OnLoadMenu();
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void SetGameWinUnlocksOnlyUpwardsAndCapsAt15()
	{
		Load("Levels");
		EngineHost.Run(0.2f);
		GameModel.LevelUnlocked = 13;
		GameModel.OnGameWinInvoke();
		// A win never lowers the unlocked level, and one above 15 is cut to 15.
		Assert.Equal(13, GameModel.LevelUnlocked);
		Load("Levels");
		EngineHost.Run(0.2f);
		GameModel.LevelUnlocked = 20;
		GameModel.OnGameWinInvoke();
		Assert.Equal(15, GameModel.LevelUnlocked);
	}

	[Fact]
	public void TriggersAndButtons()
	{
		Load("Levels");
		EngineHost.Run(0.2f);
		ClearEnemies();
		Transform player = GameModel.Player.transform;
		player.position = new Vector3(0f, 0f, 15f);
		EngineHost.Run(0.5f);
		// Standing at z=15 takes health to 0.5; moving on to z=25 takes no more.
		Assert.Equal(0.5f, GameModel.Health, 2);
		player.position = new Vector3(0f, 0f, 25f);
		EngineHost.Run(0.5f);
		Assert.Equal(0.5f, GameModel.Health, 2);

		GameObject button = Named("SceneButton");
		player.position = button.transform.position;
		EngineHost.Frame();
		Assert.Equal("Open", EngineHost.AnimatorState(Named("Gate").GetComponent<Animator>()));
		Assert.Equal("Press", EngineHost.AnimatorState(button.GetComponent<Animator>()));
		Assert.False(Named("Red").GetComponent<Renderer>().enabled);
		Assert.True(Named("Green").GetComponent<Renderer>().enabled);
		// The button gives up its SceneButton component after one press.
		Assert.Null(button.GetComponent<SceneButton>());

		GameControllerLevels controller = Object.FindObjectOfType<GameControllerLevels>();
		// At z=-40 the level reloads: the old controller is destroyed and Levels loads again.
		player.position = new Vector3(0f, 0f, -40f);
		EngineHost.Frame();
		Assert.True(controller == null);
		Assert.Equal("Levels", Application.loadedLevelName);
	}

	[Fact]
	public void SmallParts()
	{
		GameModel.LevelIndex = 12;
		Load("Levels");
		EngineHost.Run(0.2f);
		// Level 12 is lit by day.
		Assert.True(Shown("DayLight"));
		Assert.False(Shown("EveningLight"));
		Assert.False(Shown("NightLight"));

		GameModel.Player.transform.position = new Vector3(5f, 10f, 0f);
		EngineHost.Frame();
		Vector3 angles = Named("Sign").transform.eulerAngles;
		Assert.Equal(0f, angles.x, 3);
		Assert.Equal(0f, angles.z, 3);
		// The sign turns about y only to face the player, with no tilt although the player is 10
		// units up.
		Assert.Equal(180f, angles.y, 1);
	}

	private static void ClearEnemies()
	{
		Object.FindObjectOfType<LevelEnemySpawner>().enabled = false;
		foreach (EnemyBase enemy in GameModel.EnemiesList.ToList())
		{
			enemy.OnDie(false);
		}
	}
}
