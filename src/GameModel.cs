/*
 * Holds the game's shared state as static members, so every scene object reads and changes the
 * same values without needing a reference to an instance. Each run's values (health, food, ammo,
 * kills, time survived, enemy list) live in fields, and StartGame resets them. High score,
 * unlocked level, kill totals and difficulty are saved through PlayerPrefs properties, so they
 * survive restarts. Other components report events through the ...Invoke methods, which raise
 * static events that UI and effect components subscribe to in OnEnable and unsubscribe from in
 * OnDisable. The Flurry helpers tag every analytics event name with the version and current
 * difficulty.
 */
using System.Collections.Generic;
using Prime31;
using UnityEngine;

public class GameModel
{
    public delegate void CollectWeaponAction(WeaponTypes weaponType);

    public delegate void DamageAction(bool attack);

    public delegate void GameAction();

    public static WeaponTypes ActiveWeapon;

    private static float _health;

    private static float _food;

    public static float Ammo;

    public static int LevelIndex = 10;

    public static StickmanController Player;

    public static string VERSION = "v1.06 ";

    public static int Kills;

    public const string HIGH_SCORE = "HIGH_SCORE";

    public const string LEVEL_UNLOCKED = "LEVEL_UNLOCKED";

    public static bool NewHighScore = false;

    public static bool LoggedLaunchApp = false;

    public static int LevelIndexOld = 0;

    public static bool IsAmazon = false;

    public const int LevelIndexMax = 15;

    public static List<EnemyBase> EnemiesList;

    public static bool GodMode = false;

    public static int LevelAttempts;

    public static bool GameLevelsShowedAdOnDeath = false;

    public static int EnemyIndex = 0;

    public const string STICKMEN_KILLED = "STICKMEN_KILLED";

    public const string ZOMBIES_KILLED = "ZOMBIES_KILLED";

    public const string LOGGED_INSTALLED_APP = "LOGGED_INSTALLED_APP";

    private const string EASY_MODE = "EASY_MODE";

    private const string DIFFICULTY_MODE_SET = "DIFFICULTY_MODE_SET";

    private const string APP_LAUNCH_COUNT = "APP_LAUNCH_COUNT";

    public static float TimeSurvived;

    /// <summary>
    /// Reads the saved difficulty flag, so the result can change whenever IsEasyMode is set.
    /// </summary>
    public static string GetDifficultyName()
    {
        string res = "Easy";
        if (!IsEasyMode) {
            res = "Hard";
        }
        return res;
    }

    /// <summary>
    /// Returns false only when both indices are 0; any other pair counts as hostile, so two nonzero
    /// indices are enemies of each other too.
    /// </summary>
    public static bool IsEnemy(int index, int otherIndex)
    {
        if (index == 0 && otherIndex == 0) {
            return false;
        }

        return true;
    }

    public static event CollectWeaponAction OnCollectWeapon;

    public static event GameAction OnHealthChanged;

    public static event DamageAction OnGetDamage;

    public static event GameAction OnKillEnemy;

    public static event GameAction OnGameOver;

    public static event GameAction OnGameWin;

    public static event GameAction OnKillStickman;

    public static event GameAction OnKillZombie;

    public static event GameAction OnFriendlySpeech;

    /// <summary>
    /// Creates the list on first use, so adding works even before StartGame or ClearEnemiesStats
    /// has run. A duplicate reference is added again.
    /// </summary>
    public static void AddEnemy(EnemyBase enemy)
    {
        if (EnemiesList == null) {
            EnemiesList = new List<EnemyBase>();
        }
        EnemiesList.Add(enemy);
    }

    /// <summary>
    /// List.Remove drops only the first matching entry and does nothing if the enemy is absent.
    /// </summary>
    public static void RemoveEnemy(EnemyBase enemy)
    {
        if (EnemiesList == null) {
            EnemiesList = new List<EnemyBase>();
        }
        EnemiesList.Remove(enemy);
    }

    /// <summary>
    /// Drops entries that compare equal to null, which in Unity includes destroyed objects.
    /// Stepping i back after RemoveAt keeps the next item from being skipped: for [a, null, null,
    /// b], i=1 removes the first null, i returns to 0 then 1, removes the second null, and [a, b]
    /// is left.
    /// </summary>
    public static void CleanEnemiesList()
    {
        if (EnemiesList == null) {
            EnemiesList = new List<EnemyBase>();
            return;
        }

        for (int i = 0; i < EnemiesList.Count; i++) {
            if (EnemiesList[i] == null) {
                EnemiesList.RemoveAt(i);
                i--;
            }
        }
    }

    public static void ClearEnemiesStats()
    {
        EnemiesList = new List<EnemyBase>();
    }

    public static string GameVersion {
        get {
            string store = "GooglePlay";
            if (IsAmazon) {
                store = "Amazon";
            }
            return VERSION + store;
        }
    }

    /// <summary>
    /// Defaults to 1 when nothing is saved yet. It does no range check against LevelIndexMax.
    /// </summary>
    public static int LevelUnlocked {
        get { return PlayerPrefs.GetInt(LEVEL_UNLOCKED, 1); }
        set { PlayerPrefs.SetInt(LEVEL_UNLOCKED, value); }
    }

    public static int AppLaunchCount {
        get { return PlayerPrefs.GetInt(APP_LAUNCH_COUNT, 1); }
        set { PlayerPrefs.SetInt(APP_LAUNCH_COUNT, value); }
    }

    /// <summary>
    /// Stored as a float, in the same seconds as TimeSurvived.
    /// </summary>
    public static float HighScore {
        get { return PlayerPrefs.GetFloat(HIGH_SCORE, 0f); }
        set { PlayerPrefs.SetFloat(HIGH_SCORE, value); }
    }

    public static int StickmenKilled {
        get { return PlayerPrefs.GetInt(STICKMEN_KILLED, 0); }
        set { PlayerPrefs.SetInt(STICKMEN_KILLED, value); }
    }

    public static int ZombiesKilled {
        get { return PlayerPrefs.GetInt(ZOMBIES_KILLED, 0); }
        set { PlayerPrefs.SetInt(ZOMBIES_KILLED, value); }
    }

    public static bool LoggedInstalledApp {
        get { return PlayerPrefsX.GetBool(LOGGED_INSTALLED_APP, false); }
        set { PlayerPrefsX.SetBool(LOGGED_INSTALLED_APP, value); }
    }

    public static bool IsEasyMode {
        get { return PlayerPrefsX.GetBool(EASY_MODE, false); }
        set { PlayerPrefsX.SetBool(EASY_MODE, value); }
    }

    public static bool DifficultyModeSet {
        get { return PlayerPrefsX.GetBool(DIFFICULTY_MODE_SET, false); }
        set { PlayerPrefsX.SetBool(DIFFICULTY_MODE_SET, value); }
    }

    public static float Health {
        get { return _health; }
    }

    /// <summary>
    /// Caps health at 1.0 but has no lower bound. For example, 0.9 plus 0.5 gives 1.0.
    /// </summary>
    public static void AddHealth(float amount)
    {
        _health += amount;
        if (_health > 1.0f) {
            _health = 1.0f;
        }
    }

    /// <summary>
    /// Health is not clamped at 0 here and can go negative. The damage event receives true, which
    /// marks the hit as an attack.
    /// </summary>
    public static void DecreaseHealthByAttack(float amount)
    {
        _health -= amount;
        OnGetDamageInvoke(true);
    }

    /// <summary>
    /// The same as DecreaseHealthByAttack, except the event receives false, so listeners can tell
    /// starvation from an attack.
    /// </summary>
    public static void DecreaseHealthByStarvation(float amount)
    {
        _health -= amount;
        OnGetDamageInvoke(false);
    }

    /// <summary>
    /// The setter caps food at 1.0 but lets it fall below 0.
    /// </summary>
    public static float Food {
        get { return _food; }
        set
        {
            _food = value;
            if (_food > 1.0f) {
                _food = 1.0f;
            }
        }
    }

    /// <summary>
    /// Resets only the values for one run. Ammo, LevelIndex and everything saved in PlayerPrefs
    /// stay as they were. Replacing EnemiesList drops any references left from the last run.
    /// </summary>
    public static void StartGame()
    {
        ActiveWeapon = WeaponTypes.None;
        _health = 1.0f;
        Food = 1.0f;
        TimeSurvived = 0;
        Kills = 0;
        NewHighScore = false;
        EnemiesList = new List<EnemyBase>();
    }

    /// <summary>
    /// Listeners run before Ammo is refilled, so during the event they still see the previous
    /// weapon's ammo. The weapon type must be a key in WeaponsModel.WeaponsMaxAmmoDict.
    /// </summary>
    public static void CollectWeaponInvoke(WeaponTypes weaponType)
    {
        if (OnCollectWeapon != null) {
            OnCollectWeapon(weaponType);
        }

        Ammo = WeaponsModel.WeaponsMaxAmmoDict[weaponType];
    }

    public static void OnHealthChangedInvoke()
    {
        if (OnHealthChanged != null) {
            OnHealthChanged();
        }
    }

    public static void OnGetDamageInvoke(bool attack)
    {
        if (OnGetDamage != null) {
            OnGetDamage(attack);
        }
    }

    /// <summary>
    /// Kills is incremented before the event is raised, so handlers already see the new count.
    /// </summary>
    public static void OnKillEnemyInvoke()
    {
        Kills++;
        if (OnKillEnemy != null) {
            OnKillEnemy();
        }
    }

    public static void OnGameOverInvoke()
    {
        if (OnGameOver != null) {
            OnGameOver();
        }
    }

    public static void OnGameWinInvoke()
    {
        if (OnGameWin != null) {
            OnGameWin();
        }
    }

    public static void OnKillStickmanInvoke()
    {
        if (OnKillStickman != null) {
            OnKillStickman();
        }
    }

    public static void OnKillZombieInvoke()
    {
        if (OnKillZombie != null) {
            OnKillZombie();
        }
    }

    public static void OnFriendlySpeechInvoke()
    {
        if (OnFriendlySpeech != null) {
            OnFriendlySpeech();
        }
    }

    /// <summary>
    /// The name is built as VERSION, then " ( ", the difficulty name, " ) ", then eventName. The
    /// same event therefore appears under separate names for Easy and Hard.
    /// </summary>
    public static void LogFlurryEvent(string eventName)
    {
        string eventNameFlurry = VERSION + " ( " + GetDifficultyName() + " ) " + eventName;
        Debug.Log("Log event = " + eventNameFlurry);
        FlurryAnalytics.logEvent(eventNameFlurry, false);
    }

    public static void LogFlurryEventParams(string eventName, Dictionary<string, string> paramsDict)
    {
        string eventNameFlurry = VERSION + " ( " + GetDifficultyName() + " ) " + eventName;
        Debug.Log("Log event = " + eventNameFlurry);
        FlurryAnalytics.logEvent(eventNameFlurry, paramsDict);
    }

    /// <summary>
    /// Passing true to logEvent starts a timed event. LogFlurryTimedEventEnd must rebuild the exact
    /// same name to close it, so the difficulty must not change between the two calls.
    /// </summary>
    public static void LogFlurryTimedEventStart(string eventName)
    {
        string eventNameFlurry = VERSION + " ( " + GetDifficultyName() + " ) " + eventName;
        Debug.Log("Log event start= " + eventNameFlurry);
        FlurryAnalytics.logEvent(eventNameFlurry, true);
    }

    public static void LogFlurryTimedEventEnd(string eventName)
    {
        string eventNameFlurry = VERSION + " ( " + GetDifficultyName() + " ) " + eventName;
        Debug.Log("Log event end = " + eventNameFlurry);
        FlurryAnalytics.endTimedEvent(eventNameFlurry);
    }
}
