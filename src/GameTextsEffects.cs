/*
 * Shows animated kill-streak texts when enemies die. OnKillEvent is subscribed to
 * GameModel.OnKillEnemy and can also be triggered with the K key. It updates the streak count,
 * while Update both measures the time since the last kill and, while a streak is active, calls
 * ShowNextText once per frame. ShowNextText picks a TextEffectParams entry by _activeText, gives
 * the text a random color and restarts the "TextFx" animation. It then either steps _activeText on
 * toward _killStreak or resets both to 0.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class GameTextsEffects : MonoBehaviour
{
    /// <summary>
    /// Seconds since the last kill, advanced in Update.
    /// </summary>
    private float _timerLastKill = 0;

    /// <summary>
    /// The highest text index reached by the current streak. While it is above 0, Update keeps
    /// stepping through the texts.
    /// </summary>
    private int _killStreak = 0;

    private GameObject _activeEffect;

    public static GameTextsEffects Instance;

    public GameObject ToonExpl0;

    public GameObject ToonExpl1;

    public Image OutlineImage0;

    public Image OutlineImage1;

    public Image ExplImage0;

    public Image ExplImage1;

    /// <summary>
    /// The index into TextParams for the next text to show. It stays at or below _killStreak.
    /// </summary>
    private int _activeText = 0;

    public TextEffectParams[] TextParams;

    public Animator TextAnimator;

    public TextMeshProUGUI Text;

    [SerializeField]
    private Color[] _colors;

    private void OnEnable()
    {
        GameModel.OnKillEnemy += OnKillEvent;
    }

    private void OnDisable()
    {
        GameModel.OnKillEnemy -= OnKillEvent;
    }

    private void Start()
    {
        Instance = this;
    }

    private void Update()
    {
        _timerLastKill += Time.deltaTime;

        if (Input.GetKeyDown(KeyCode.K))
        {
            OnKillEvent ();
        }

        if (_killStreak > 0) {
            ShowNextText();
        }
    }

    /// <summary>
    /// With no active streak, it shows text 0 at once. ShowNextText then finds _activeText (0) is
    /// not below _killStreak (0) and resets both. An active streak grows only if the previous kill
    /// was under 9 seconds ago. The timer restarts on every kill either way.
    /// </summary>
    public void OnKillEvent()
    {
        if (_killStreak == 0) {
            _activeText = 0;
            ShowNextText();
        }
        else if (_timerLastKill < 9) {
            _killStreak++;
        }
        
        _timerLastKill = 0;
    }

    /// <summary>
    /// activeText must be a valid index into TextParams, and _colors must not be empty, because
    /// Random.Range(0, 0) returns 0. Playing "TextFx" from normalized time 0 restarts the animation
    /// even if it is already playing.
    /// </summary>
    private void SetText(int activeText)
    {
        TextAnimator.gameObject.SetActive(true);

        int numberSprite = UnityEngine.Random.Range(0, 2);
        TextEffectParams textParams = TextParams[activeText];
        
        int colorIndex = Random.Range(0, _colors.Length);

        Text.color = _colors[colorIndex];

        TextAnimator.StopPlayback ();
        
        Text.text = textParams.GetRandomText();
        
        Text.gameObject.SetActive(true);

        TextAnimator.Play("TextFx",0, 0);
    }

    /// <summary>
    /// Only indices 0 to 4 show a text, but the counter logic below runs regardless. For example,
    /// with _killStreak 2 the frames show 0, 1 and 2 in turn, then everything resets to 0.
    /// </summary>
    private void ShowNextText()
    {
        if (_activeText == 0) {
            SetText(0);
        }
        else if (_activeText == 1) {
            SetText(1);
        }
        else if (_activeText == 2) {
            SetText(2);
        }
        else if (_activeText == 3) {
            SetText(3);
        }
        else if (_activeText == 4) {
            SetText(4);
        }

        if (_activeText < _killStreak) {
            _activeText++;
        }
        else {
            _activeText = 0;
            _killStreak = 0;
        }
    }

}
