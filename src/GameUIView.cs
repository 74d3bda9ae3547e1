/*
 * Drives the in-game HUD for the survival mode: health, food and ammo bars, the shoot button, kill
 * counters, the friendly speech bubble and switching between the game, pause and game-over panels.
 * It redraws some parts when GameModel events fire, subscribing in OnEnable and unsubscribing in
 * OnDisable so the static events hold no handlers of a disabled view. Ammo and food are instead
 * polled every frame in Update. Start draws the first state from GameModel, so GameModel.StartGame
 * should already have run.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameUIView : MonoBehaviour
{
    [SerializeField]
    private Slider _healthBar;

    [SerializeField]
    private Slider _foodBar;

    [SerializeField]
    private GameObject _foodBarEmpty;

    [SerializeField]
    private Text _textTimeSurvived;

    [SerializeField]
    private Slider _ammoBar;

    [SerializeField]
    private GameObject _uiGame;

    [SerializeField]
    private GameObject _uiGameOver;

    [SerializeField]
    private GameObject _weaponShootButton;
    
    [SerializeField]
    private GameObject _bannerPrivacy;

    [SerializeField]
    private GameObject _uiGamePause;

    [SerializeField]
    private KillsStatsLabel _labelStickmanKills;

    [SerializeField]
    private KillsStatsLabel _labelZombieKills;

    [SerializeField]
    private Animator _friendlySpeechAnimator;

    [SerializeField]
    private Image _imageFriendlySpeech;
    
    [SerializeField] 
    private Text _textVersion;

    public void OnButtonVersion()
    {
        _textVersion.text = GameModel.GameVersion;
    }

    /// <summary>
    /// Both handlers on OnCollectWeapon run in the order they were added: the ammo-bar toggle
    /// first, then the shoot button.
    /// </summary>
    private void OnEnable()
    {
        GameModel.OnHealthChanged += UpdateHealthBar;
        GameModel.OnCollectWeapon += OnCollectWeapon;
        GameModel.OnCollectWeapon += UpdateWeaponShootButton;
        GameModel.OnKillStickman += UpdateStickmenKills;
        GameModel.OnKillZombie += UpdateZombieKills;
    }

    private void OnDisable()
    {
        GameModel.OnHealthChanged -= UpdateHealthBar;
        GameModel.OnCollectWeapon -= OnCollectWeapon;
        GameModel.OnCollectWeapon -= UpdateWeaponShootButton;
        GameModel.OnKillStickman -= UpdateStickmenKills;
        GameModel.OnKillZombie -= UpdateZombieKills;
    }

    /// <summary>
    /// The shoot button is shown for every weapon except None.
    /// </summary>
    private void UpdateWeaponShootButton(WeaponTypes weapon)
    {
        if (weapon == WeaponTypes.None) {
            _weaponShootButton.SetActive(false);
        }
        else {
            _weaponShootButton.SetActive(true);
        }
    }

    public void SetFriendlySpeech()
    {
        _imageFriendlySpeech.enabled = true;
        _friendlySpeechAnimator.Play("SpeechFriendly",0, 0);
    }

    /// <summary>
    /// Hides all three panels, so each Set... method leaves exactly one visible.
    /// </summary>
    public void DisableUI()
    {
        _uiGame.SetActive(false);
        _uiGameOver.SetActive(false);
        _uiGamePause.SetActive(false);
    }

    public void SetGameUI()
    {
        DisableUI();
        _uiGame.SetActive(true);
    }

    /// <summary>
    /// The privacy banner is hidden here and in SetUIPause, but SetGameUI does not show it again.
    /// </summary>
    public void SetGameOverUI()
    {
        DisableUI();
        _bannerPrivacy.SetActive(false);
        _uiGameOver.SetActive(true);
    }

    private void Start()
    {
        UpdateHealthBar();
        SetAmmoBarEnabled(false);
        UpdateWeaponShootButton(GameModel.ActiveWeapon);
        UpdateStickmenKills();
        UpdateZombieKills();
    }

    /// <summary>
    /// Ammo is turned into a 0–1 fraction of the weapon's maximum, for example 5 of 10 gives 0.5.
    /// GameModel.ActiveWeapon, including None, must be a key in WeaponsMaxAmmoDict.
    /// </summary>
    private void Update()
    {
        float fillAmount = GameModel.Ammo / WeaponsModel.WeaponsMaxAmmoDict[GameModel.ActiveWeapon];
        SetAmmoBarAmmo(fillAmount);
        UpdateFoodBar();
    }

    private void UpdateHealthBar()
    {
        _healthBar.value = GameModel.Health;
        // Below 0.01 the fill graphic is switched off, so nothing shows for a health that is
        // nearly zero.
        if (GameModel.Health < 0.01f) {
            _healthBar.fillRect.gameObject.SetActive(false);
        }
        else {
            _healthBar.fillRect.gameObject.SetActive(true);
        }
    }

    private void UpdateFoodBar()
    {
        _foodBar.value = GameModel.Food;
        // Once health is 0 or less, the whole food bar is deactivated. Nothing in this class
        // activates it again.
        if (GameModel.Health > 0) {
            // An empty food bar swaps its fill for the separate _foodBarEmpty marker.
            if (GameModel.Food < 0.01f) {
                _foodBar.fillRect.gameObject.SetActive(false);
                _foodBarEmpty.SetActive(true);
            }
            else {
                _foodBar.fillRect.gameObject.SetActive(true);
                _foodBarEmpty.SetActive(false);
            }
        }
        else {
            _foodBar.gameObject.SetActive(false);
        }
    }

    public void SetAmmoBarAmmo(float amount)
    {
        _ammoBar.value = amount;
    }

    /// <summary>
    /// Both pistols hide the ammo bar. Every other weapon, including None, shows it.
    /// </summary>
    public void OnCollectWeapon(WeaponTypes weapon)
    {
        if (weapon == WeaponTypes.Pistol1 || weapon == WeaponTypes.Pistol2) {
            SetAmmoBarEnabled(false);
        }
        else {
            SetAmmoBarEnabled(true);
        }
    }

    public void SetAmmoBarEnabled(bool isEnabled)
    {
        _ammoBar.gameObject.SetActive(isEnabled);
    }

    public void UpdateTimeSurvived()
    {
        _textTimeSurvived.text = "Survived" + Environment.NewLine + GameModel.TimeSurvived.ToString("#0.0");
    }

    public void SetUIPause()
    {
        DisableUI();
        _bannerPrivacy.SetActive(false);
        _uiGamePause.SetActive(true);
    }

    /// <summary>
    /// Shows the saved lifetime total from PlayerPrefs, not this run's Kills.
    /// </summary>
    public void UpdateStickmenKills()
    {
        _labelStickmanKills.SetNumber(GameModel.StickmenKilled);
    }

    public void UpdateZombieKills()
    {
        _labelZombieKills.SetNumber(GameModel.ZombiesKilled);
    }
}
