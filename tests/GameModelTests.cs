using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class GameModelTests : SceneTest
{
	[Fact]
	public void GameModelRules()
	{
		// Only two zeros are not enemies; equal non-zero teams, as 1 and 1, still are.
		Assert.False(GameModel.IsEnemy(0, 0));
		Assert.True(GameModel.IsEnemy(0, 1));
		Assert.True(GameModel.IsEnemy(1, 1));

		EnemyStickmanZombie gone = Spawn<EnemyStickmanZombie>("Game/EnemyZombie", Vector3.zero);
		EnemyStickmanZombie kept = Spawn<EnemyStickmanZombie>("Game/EnemyZombie", Vector3.zero);
		GameModel.AddEnemy(gone);
		// Added twice; cleaning leaves one entry per enemy and drops the destroyed one.
		GameModel.AddEnemy(gone);
		GameModel.AddEnemy(kept);
		Object.Destroy(gone.gameObject);
		// The frame lets the queued Destroy finish so the gone zombie compares equal to null.
		EngineHost.Frame();
		GameModel.CleanEnemiesList();
		Assert.Equal(new EnemyBase[] { kept }, GameModel.EnemiesList);

		GameModel.AddHealth(0.5f);
		// Health and food are capped at 1, but starvation can take health below zero: 1 - 1.5 =
		// -0.5.
		Assert.Equal(1f, GameModel.Health);
		GameModel.Food = 1.5f;
		Assert.Equal(1f, GameModel.Food);
		GameModel.DecreaseHealthByStarvation(1.5f);
		Assert.Equal(-0.5f, GameModel.Health);

		GameModel.IsEasyMode = true;
		GameModel.LogFlurryEvent("Died");
		// The two spaces are part of the logged text.
		Assert.Contains("Flurry: v1.06  ( Easy ) Died", Log.ToString());
		GameModel.IsEasyMode = false;
		GameModel.LogFlurryTimedEventStart("GameProgress");
		Assert.Contains("Flurry: v1.06  ( Hard ) GameProgress (timed)", Log.ToString());

		Assert.Equal("v1.06 GooglePlay", GameModel.GameVersion);
		GameModel.IsAmazon = true;
		Assert.Equal("v1.06 Amazon", GameModel.GameVersion);

		// Each test starts from the defaults: level 1, one launch, no high score.
		Assert.Equal(1, GameModel.LevelUnlocked);
		Assert.Equal(1, GameModel.AppLaunchCount);
		Assert.Equal(0f, GameModel.HighScore);
		GameModel.StickmenKilled = 4;
		GameModel.LoggedInstalledApp = true;
		Assert.Equal(4, GameModel.StickmenKilled);
		Assert.Equal(0, GameModel.ZombiesKilled);
		Assert.True(GameModel.LoggedInstalledApp);
	}

	[Fact]
	public void SetGameOverRunsOnceAndOnlyANewHighScoreIsARecord()
	{
		GameModel.HighScore = 100f;
		Load("Survival");
		EngineHost.Run(1f);
		GameModel.OnGameOverInvoke();
		GameModel.OnGameOverInvoke();
		// Called twice, game over shows its interstitial only once.
		Assert.Single(Log.ToString().Split('\n'), line => line.Contains("ShowInterstialGameOverSurvival"));
		// One second against 100 is no record, so the high score stays.
		Assert.False(GameModel.NewHighScore);
		Assert.Equal(100f, GameModel.HighScore);
	}
}
