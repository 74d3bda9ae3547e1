using UnityEngine;

/// <summary>
/// Destroys its object TimerMax seconds after it starts.
/// </summary>
public class DestroyAfterTime : MonoBehaviour
{
	public float TimerMax;

	private float _timer = 0;

	void Update()
	{
		_timer += Time.deltaTime;
		if (_timer > TimerMax)
		{
			Destroy(gameObject);
		}
	}
}
