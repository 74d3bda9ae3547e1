/*
 * Fills the game-over panel's texts each time the panel is activated. GameModel's TimeSurvived,
 * HighScore and NewHighScore must therefore be final before the panel is turned on.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverUI : MonoBehaviour
{
    [SerializeField] private Text _secondsAmountText;

    [SerializeField] private Text _highScoreText;
    
    [SerializeField] private GameObject _newRecordText;
    
    [SerializeField] private Text _playLevelsText;

    private void OnEnable()
    {
        // The "#0.0" format rounds to one decimal and always shows a leading digit. For example,
        // 12.36 gives "12.4" and 0.04 gives "0.0".
        _secondsAmountText.text = GameModel.TimeSurvived.ToString("#0.0") + " Seconds";
        _highScoreText.text = "Your Top Score: " + GameModel.HighScore.ToString("#0.0") + " seconds";
        _playLevelsText.text = GameModel.LevelIndexMax + " Levels";
        // Shows the new-record label only when NewHighScore was set during this run. StartGame
        // clears that flag.
        _newRecordText.SetActive(GameModel.NewHighScore);
    }

    private void Update()
    {
    }
}
