/*
 * Runs one numbered level. Start loads the level scene additively through GameFactory and applies
 * level settings shortly after, while Update drives the _action delegate. The level is won on
 * OnGameWin, or when no enemies remain after the first 5 s, and lost on OnGameOver; each outcome
 * swaps _action so it is handled only once. Winning unlocks the next level, and OnNextLevel
 * advances LevelIndex and reloads the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Prime31;


public class GameControllerLevels : MonoBehaviour {

	[SerializeField]
	private GameUIViewLevels _gameView;

	[SerializeField]
	private GameObject _musicPrefab;
	
	[SerializeField]
	private Transform _player;
	
	[SerializeField]
	private PlayerSpawnPositions _playerPositions;
	
	[SerializeField]
	private ApplyLevelSettings _applyLevelSettings;
	
	private System.Action _action;
	
	void OnEnable()
	{
		GameModel.OnGameOver += SetGameOver;
		GameModel.OnGameWin += SetGameWin;
	}
	void OnDisable()
	{	
		GameModel.OnGameOver -= SetGameOver; 
		GameModel.OnGameWin -= SetGameWin;
	}
	
	// Use this for initialization
	void Start()
	{
		Time.timeScale = 1f;
		
		// Snapshot of the level being played; SetGameWin uses it to unlock the level after this
		// one.
		GameModel.LevelIndexOld = GameModel.LevelIndex;
		LogFlurryLevelEvent("StartGame");
		if(GameModel.GameLevelsShowedAdOnDeath ==true)
		{
		}
		else
		{
			InterstitialIntegration.ShowInterstialStartLevel();
			GameModel.GameLevelsShowedAdOnDeath =false;
		}
		
		GameModel.StartGame();
		
		_action = GameAction;
		_gameView.SetGameUI();
		
		GameFactory.CreateLevel();
		
		if(GameObject.Find("Music") == null)
		{		
			GameObject musicGo = GameObject.Instantiate(_musicPrefab);
			musicGo.name = _musicPrefab.name;
		}
		
		// The delay gives the additive load started by CreateLevel time to complete before the
		// settings are applied.
		Invoke("ApplySettings",0.11f); 
	}
	
	private void ApplySettings()
	{
		_applyLevelSettings.Init();
		
	}
	
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// The first Escape pauses; a second press, with time stopped, returns to the menu.
			if(Time.timeScale == 1)
			{
				OnPauseGame();
			}
			else
			{
				OnLoadMenu();
			}
		}
		_action();
	}
	
	private void GameAction()
	{
		
		
		if(Input.GetKeyDown(KeyCode.G) && Application.isEditor)
		{
			SetGameWin();
		}
		GameModel.TimeSurvived+=Time.deltaTime;
		_gameView.UpdateTimeSurvived();
		
		if(GameModel.EnemiesList != null)
			if(GameModel.EnemiesList.Count == 0)
			{
				if(Time.timeSinceLevelLoad > 5)
				{
					// Scheduled again on every frame while the list is empty, but SetGameWin acts
					// only while _action is still GameAction, so only the first call to run takes
					// effect.
					Invoke("SetGameWin",2);
				}
			}
		
	}
	

	
	public void SetGameWin()
	{
		
			if(_action == GameAction)
			{
				Time.timeScale = 0;
				
				_action = GameWinAction;
				
				LogFlurryLevelEvent("SetGameWin");
				
				Debug.Log("SetGameWin "+" GameModel.LevelIndex="+GameModel.LevelIndex+" , GameModel.LevelIndexMax = "+GameModel.LevelIndexMax);
				if(GameModel.LevelIndex >= GameModel.LevelIndexMax)
				{
					_gameView.SetGameCompleteUI();
				}
				else
				{
							

						// Unlocks at least the level after the one just played, capped at
						// LevelIndexMax: with an old index of 3, unlocked at 2 and a max of 10, it
						// becomes 4.
						if(GameModel.LevelUnlocked < GameModel.LevelIndexOld + 1)
						{
							GameModel.LevelUnlocked = GameModel.LevelIndexOld + 1;
						}
						
						
						if(GameModel.LevelUnlocked >GameModel.LevelIndexMax)
						{
							GameModel.LevelUnlocked = GameModel.LevelIndexMax;
						}					
						
						_gameView.SetGameWinUI();

				}
					
			}
	}
	
	public void SetGameOver()
	{
		
			if(_action != GameOverAction)
			{
				InterstitialIntegration.ShowInterstialGameOverLevels();
				
				_action = GameOverAction;
				
				LogFlurryLevelEvent("SetGameOver");
			
				Invoke("SetGameOverUI",1f);
			
			}
	}
	private void SetGameOverUI()
	{
		
		
		
		_gameView.SetGameOverUI();
		
	}
	
	private void GameOverAction()
	{
		
	}
	
	private void GameWinAction()
	{
		
	}
	
	public void OnRestart()
	{
		GameModel.ClearEnemiesStats();
		GameModel.LevelAttempts = 0;
		Application.LoadLevel(Application.loadedLevelName);
	}
	
	public void OnLoadMenu()
	{
		LogFlurryLevelEvent("OnLoadMenu");
		GameModel.LevelAttempts = 0;
		Application.LoadLevel("Menu");
	}
	
	public void OnLoadSurvival()
	{
		LogFlurryLevelEvent("OnLoadSurvival");
		GameModel.LevelAttempts = 0;
		Application.LoadLevel("Survival");
	}
	
	public void OnNextLevel()
	{
		// Clamped so that advancing past the last level reloads that level instead of an index
		// above LevelIndexMax.
		GameModel.LevelIndex ++;
		
		if(GameModel.LevelIndex > GameModel.LevelIndexMax)
		{
			GameModel.LevelIndex = GameModel.LevelIndexMax;
		}

		LogFlurryLevelEvent("OnNextLevel");		
		GameModel.LevelAttempts = 0;
		OnRestart();
	}
	
	public void LogFlurryLevelEvent(string eventName)
	{
			// Builds names such as "VERSION Level 3 OnNextLevel", with the current LevelIndex, so
			// events are grouped per level.
			FlurryAnalytics.logEvent(GameModel.VERSION+
				" Level "+GameModel.LevelIndex+" "+eventName, false);
		
	}
	
	public void OnPauseGame()
	{
		Time.timeScale = 0;
		
		_gameView.SetUIPause();
	}

	public void OnUnPauseGame()
	{
		Time.timeScale = 1;
		
		_gameView.SetGameUI();
	}
}
