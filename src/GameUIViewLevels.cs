/*
 * Drives the HUD for the level-based mode. It works like GameUIView but has no food bar or kill
 * counters, and it adds win and complete panels. Health and weapon changes arrive through
 * GameModel events subscribed in OnEnable and removed in OnDisable. Ammo is polled every frame in
 * Update.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameUIViewLevels : MonoBehaviour
{
    [SerializeField]
    private Slider _healthBar;

    [SerializeField]
    private Text _textTimeSurvived;

    [SerializeField]
    private Slider _ammoBar;

    [SerializeField]
    private GameObject _uiGame;

    [SerializeField]
    private GameObject _uiGameOver;

    [SerializeField]
    private GameObject _uiGameWin;

    [SerializeField]
    private GameObject _uiGameComplete;

    [SerializeField]
    private GameObject _uiGamePause;

    [SerializeField]
    private GameObject _weaponShootButton;
    
    [SerializeField]
    private GameObject _bannerPrivacy;

    private void OnEnable()
    {
        GameModel.OnHealthChanged += UpdateHealthBar;
        GameModel.OnCollectWeapon += OnCollectWeapon;
        GameModel.OnCollectWeapon += UpdateWeaponShootButton;
    }

    private void OnDisable()
    {
        GameModel.OnHealthChanged -= UpdateHealthBar;
        GameModel.OnCollectWeapon -= OnCollectWeapon;
        GameModel.OnCollectWeapon -= UpdateWeaponShootButton;
    }

    private void UpdateWeaponShootButton(WeaponTypes weapon)
    {
        if (weapon == WeaponTypes.None) {
            _weaponShootButton.SetActive(false);
        }
        else {
            _weaponShootButton.SetActive(true);
        }
    }

    /// <summary>
    /// Hides all five panels, so each Set... method below shows exactly one of them.
    /// </summary>
    private void DisableUI()
    {
        _uiGame.SetActive(false);
        _uiGameOver.SetActive(false);
        _uiGameWin.SetActive(false);
        _uiGameComplete.SetActive(false);
        _uiGamePause.SetActive(false);
    }

    /// <summary>
    /// Every panel switch except SetGameUI also hides the privacy banner, and none of them shows it
    /// again.
    /// </summary>
    public void SetUIPause()
    {
        DisableUI();
        _bannerPrivacy.SetActive(false);
        _uiGamePause.SetActive(true);
    }

    public void SetGameUI()
    {
        DisableUI();
        _uiGame.SetActive(true);
    }

    public void SetGameWinUI()
    {
        DisableUI();
        _bannerPrivacy.SetActive(false);
        _uiGameWin.SetActive(true);
    }

    public void SetGameOverUI()
    {
        DisableUI();
        _bannerPrivacy.SetActive(false);
        _uiGameOver.SetActive(true);
    }

    public void SetGameCompleteUI()
    {
        DisableUI();
        _bannerPrivacy.SetActive(false);
        _uiGameComplete.SetActive(true);
    }

    /// <summary>
    /// Draws the starting state. The ammo bar stays hidden until a non-pistol weapon is collected.
    /// </summary>
    private void Start()
    {
        UpdateHealthBar();
        SetAmmoBarEnabled(false);
        UpdateWeaponShootButton(GameModel.ActiveWeapon);
    }

    /// <summary>
    /// Uses the same ammo fraction as GameUIView. ActiveWeapon must be a key in WeaponsMaxAmmoDict.
    /// </summary>
    private void Update()
    {
        float fillAmount = GameModel.Ammo / WeaponsModel.WeaponsMaxAmmoDict[GameModel.ActiveWeapon];
        SetAmmoBarAmmo(fillAmount);
    }

    /// <summary>
    /// Unlike GameUIView, the fill graphic stays on even at zero health.
    /// </summary>
    private void UpdateHealthBar()
    {
        _healthBar.value = GameModel.Health;
    }

    public void SetAmmoBarAmmo(float amount)
    {
        _ammoBar.value = amount;
    }

    /// <summary>
    /// Pistol1 and Pistol2 hide the ammo bar. All other weapons show it.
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

    public void SetTutorialMove()
    {
    }
}
