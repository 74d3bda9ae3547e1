using UnityEngine;

/// <summary>
/// Explodes and destroys itself about 7 seconds after it is created.
/// </summary>
public class LavaBall : MonoBehaviour
{
    private float _timer = 0;
    private float _timerMax = 7;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        _timer += Time.deltaTime;
        if (_timer > _timerMax) {
            GameFactory.CreateLavaBallExplosion(transform.position);
            Destroy(gameObject);
        }
    }
}
