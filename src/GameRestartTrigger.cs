/*
 * Reloads the currently loaded scene when a collider tagged "Player" enters this object's trigger.
 * Every object in the scene goes back to its starting state, but GameModel's static values are not
 * reset by the reload.
 */
using UnityEngine;

public class GameRestartTrigger : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player") {
            Application.LoadLevel(Application.loadedLevelName);
        }
    }
}
