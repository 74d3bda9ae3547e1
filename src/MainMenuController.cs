using UnityEngine;

public class MainMenuController : MonoBehaviour
{
	/// <summary>
	/// Set by a scene that sends the player to the level menu; cleared once it is opened.
	/// </summary>
	public static bool LoadLevelMenuOnStart;

	[SerializeField]
	private GameObject _levelMenu;

	void Start()
	{
		if (LoadLevelMenuOnStart)
		{
			_levelMenu.SetActive(true);
			LoadLevelMenuOnStart = false;
		}
	}
}
