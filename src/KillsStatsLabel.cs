/*
 * Shows a kill count as "x" and then the number, switching to a smaller font once the number needs
 * four or more digits.
 */
using UnityEngine;
using UnityEngine.UI;

public class KillsStatsLabel : MonoBehaviour
{
    [SerializeField] 
    private Text _text;
	
    public void SetNumber(int killCount)
    {
        _text.text = "x" + killCount.ToString();
        // For example, 999 is shown at size 80, and 1000 as "x1000" at size 45.
        if (killCount > 999) {
            _text.fontSize = 45;
        }
        else {
            _text.fontSize = 80;
        }
    }
}
