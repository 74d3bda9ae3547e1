using UnityEngine;

public class PrivacyPolicy : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so it is there before any button is pressed.
	/// </summary>
	public static PrivacyPolicy Instance;

	[SerializeField]
	private GameObject _banner;

	void Awake()
	{
		Instance = this;
	}

	public void SetBannerActive()
	{
		_banner.SetActive(true);
	}
}
