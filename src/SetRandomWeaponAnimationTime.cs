using UnityEngine;

/// <summary>
/// Starts the float animation at a random point so pickups nearby do not bob in sync.
/// </summary>
public class SetRandomWeaponAnimationTime : MonoBehaviour
{
    private Animator _animator;

    // Use this for initialization
    void Start()
    {
        _animator = GetComponent<Animator>();
        // The third argument is a normalized time from 0 to 1, so Random.value picks any point in
        // the clip.
        _animator.Play("WeaponFloat", 0, Random.value);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
