/*
 * Runs a survival session. Start logs one-time analytics, places the player at a random spawn
 * point, makes sure music exists and starts enemy spawning, then Update runs the _action delegate
 * every frame. GameAction adds survival time and drains food until GameModel raises OnGameOver.
 * SetGameOver handles that once: it switches _action to an empty routine, records any high score
 * and schedules the game-over screen.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Prime31;
using System.Collections.Generic;

public class GameController : MonoBehaviour {

	[SerializeField]
	private GameUIView _gameView;

	[SerializeField]
	private EnemySpawner _enemySpawner;
	
	[SerializeField]
	private GameObject _musicPrefab;

	[SerializeField]
	private Transform _player;
	
	[SerializeField]
	private PlayerSpawnPositions _playerPositions;
	
	/// <summary>
	/// Current per-frame routine; Update calls it without a null check, so Start must set it before
	/// the first frame.
	/// </summary>
	private System.Action _action;
	
	void OnEnable()
	{
		GameModel.OnGameOver += SetGameOver;
	}
	void OnDisable()
	{	
		GameModel.OnGameOver -= SetGameOver; 
	}
	
	// Use this for initialization
	void Start(){
		AnalyticsIntegration.Init();
		
		if(!GameModel.DifficultyModeSet)
		{		
			bool mode = true;
			
			// Decided only while DifficultyModeSet is false; a value above 0.5 picks the non-easy
			// mode.
			if(UnityEngine.Random.value >0.5f) mode = false;
			GameModel.IsEasyMode = mode;
			GameModel.DifficultyModeSet = true;
			GameModel.LogFlurryEvent("Set Difficulty = "+GameModel.GetDifficultyName());
		}
			
		if(!GameModel.LoggedInstalledApp)
		{
			GameModel.LogFlurryEvent("Installed App");
			GameModel.LoggedInstalledApp = true;
		}

		if(!GameModel.LoggedLaunchApp)
		{
			GameModel.LogFlurryEvent("LaunchApp");
			
			string countStr = GameModel.AppLaunchCount.ToString();
			Dictionary<string, string> event_params = new Dictionary<string, string>();
			event_params.Add("LaunchAppCount", countStr);
			GameModel.LogFlurryEventParams("LaunchAppCount = ",event_params);
			
			
			GameModel.LoggedLaunchApp = true;
		}
		
		// Incremented on every Start, so each restart of this scene raises it too.
		GameModel.AppLaunchCount++;
		
		
		GameModel.LogFlurryEvent("StartGame");
		GameModel.LogFlurryTimedEventStart("GameProgress");
		
		Time.timeScale = 1f;
		AudioListener.volume = 0.5f;
		GameModel.StartGame();
		
		_action = GameAction;
		_gameView.SetGameUI();
		int randPlayerPos = Random.Range(0,_playerPositions.Positions.Length);
		_player.transform.position = 
			_playerPositions.Positions[randPlayerPos].position;
		
		_player.Rotate(0,UnityEngine.Random.Range(0,360),0);
		
		
		if(GameObject.Find("Music") == null)
		{		
			GameObject musicGo = GameObject.Instantiate(_musicPrefab);
			// Dropping Unity's "(Clone)" suffix lets the Find above match this object on later
			// Start calls, provided the prefab is named "Music".
			musicGo.name = _musicPrefab.name;
		}
		_enemySpawner.StartSpawn();
		// Deferred by 0.1 s, so GameModel.Player is read after the first frames have run rather
		// than during Start.
		Invoke("TryAddStartWeapon",0.1f);
		
	}

	private void TryAddStartWeapon()
	{
		GameModel.Player.TryAddStartWeapon();
	}
	
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
		_action();
	}
	
	private void GameAction()
	{
		GameModel.TimeSurvived+=Time.deltaTime;
		
		// At 0.009 per second, a full food value of 1 falls below 0.01 after about 110 s; from
		// then on health drains by 0.01 per second.
		GameModel.Food-=Time.deltaTime*0.009f;
		if(GameModel.Food<0.01f)
		{
			GameModel.DecreaseHealthByStarvation(Time.deltaTime*0.01f);
		}
		_gameView.UpdateTimeSurvived();
	}
	
	public void SetGameOver()
	{
			// Stops a second OnGameOver from rerunning the ad, the analytics and the high-score
			// update.
			if(_action != GameOverAction)
			{
				InterstitialIntegration.ShowInterstialGameOverSurvival();
				
				_action = GameOverAction;
				
				GameModel.LogFlurryEvent("GameOverAction");
				Dictionary<string, string> event_params = new Dictionary<string, string>();
				event_params.Add("TimeSurvived", GameModel.TimeSurvived.ToString());
				
				GameModel.LogFlurryTimedEventEnd("GameProgress");
				FlurryAnalytics.logEvent("TimeSurvived",event_params);
				_gameView.DisableUI();
				
				if(GameModel.TimeSurvived > GameModel.HighScore)
				{
					GameModel.HighScore = GameModel.TimeSurvived;
					GameModel.NewHighScore = true;
				}
				
				_enemySpawner.enabled = false;
				// The game over screen appears 1 s after death.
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
	
	public void OnLoadLevels()
	{
		GameModel.LevelAttempts = 0;
		GameModel.LogFlurryEvent("OnLoadLevels");
		MainMenuController.LoadLevelMenuOnStart = true;
		Application.LoadLevel("Menu");
	}
	
	public void OnRestart()
	{
		GameModel.LevelAttempts++;
		GameModel.LogFlurryEvent("OnRestart");
		GameModel.ClearEnemiesStats();
		
		// Reloading the active scene runs Start again from scratch, while LevelAttempts carries
		// over through GameModel.
		Application.LoadLevel(Application.loadedLevelName);
	}
	
	public void OnPauseGame()
	{
		// A zero time scale makes Time.deltaTime zero, which freezes GameAction's survival timer
		// and food drain.
		Time.timeScale = 0;
		
		_gameView.SetUIPause();
		
		
		PrivacyPolicy.Instance.SetBannerActive();
	}

	public void OnUnPauseGame()
	{
		Time.timeScale = 1;
		
		_gameView.SetGameUI();
	}
	
	public void OnLoadMenu()
	{
		GameModel.LevelAttempts = 0;
		
		GameModel.LogFlurryEvent("OnLoadMenu");
		Application.LoadLevel("Menu");
	}
	
	public void OnSpeechFriendly()
	{
		Debug.Log("OnSpeechFriendly");
		GameModel.OnFriendlySpeechInvoke();
		_gameView.SetFriendlySpeech();
		
	}
}
