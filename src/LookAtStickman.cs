using UnityEngine;

/// <summary>
/// Keeps this object turned toward the player around the vertical axis only.
/// </summary>
public class LookAtStickman : MonoBehaviour
{
    [SerializeField]
    private Transform _target;

    // Use this for initialization
    void Start()
    {
        if (GameModel.Player == null) {
            // Removes only this component when there is no player; the GameObject stays.
            Destroy(this);
            return;
        }
        _target = GameModel.Player.transform;
    }

    // Update is called once per frame
    void Update()
    {
        transform.LookAt(_target);
        // Clears pitch and roll so the object stays upright.
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
    }
}
