using UnityEngine;

/// <summary>
/// Switches on the lighting of the loaded level's style and the others off.
/// </summary>
public class ApplyLevelSettings : MonoBehaviour
{
	/// <summary>
	/// Indexed by LevelLightingStyle.
	/// </summary>
	[SerializeField]
	private GameObject[] _lightings;

	public void Init()
	{
		LevelSettings settings = FindObjectOfType<LevelSettings>();
		for (int i = 0; i < _lightings.Length; i++)
		{
			_lightings[i].SetActive(i == (int)settings.LightingStyle);
		}
	}
}
