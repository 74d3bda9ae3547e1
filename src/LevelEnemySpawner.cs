/*
 * Spawns an enemy at this object's position whenever its countdown runs out, then draws a new
 * delay. The timer starts at 0, so the first enemy appears on the first frame.
 */
using UnityEngine;

public class LevelEnemySpawner : MonoBehaviour
{
    private float _timer;

    [SerializeField]
    private Camera _camera;

    private int _spawnTries = 0;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        _timer -= Time.deltaTime;
        if (_timer < 0) {
            SpawnEnemy();
        }
    }

    private void NextTimer()
    {
        // The integer Random.Range gives 10 to 19, and the current Kills is subtracted. Any result
        // under 10 becomes 11. For example, a roll of 12 with 3 kills gives 9, which becomes 11,
        // and a roll of 19 with 0 kills stays 19.
        _timer = Random.Range(10, 20) - GameModel.Kills;
        if (_timer < 10) {
            _timer = 11;
        }
    }

    private void SpawnEnemy()
    {
        NextTimer();
        _spawnTries = 0;
        GameFactory.CreateEnemy(transform.position);
    }
}
