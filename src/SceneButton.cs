/*
 * A one-shot floor button. The first collider to enter its trigger, whatever its tag, plays the
 * press animation, calls the optional activator, plays a sound and switches the light from red to
 * green.
 */
using UnityEngine;

public class SceneButton : MonoBehaviour
{
    [SerializeField]
    private Animator _button;

    [SerializeField]
    private SceneButtonActivator _activator;

    [SerializeField]
    private AudioSource _audio;

    [SerializeField]
    private Renderer _rendererRed;

    [SerializeField]
    private Renderer _rendererGreen;

    // Use this for initialization
    void Start()
    {
        // The button starts red until it is pressed.
        _rendererRed.enabled = true;
        _rendererGreen.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnTriggerEnter(Collider col)
    {
        _button.Play("Press");
        if (_activator != null) {
            _activator.OnPress();
        }
        _audio.Play();

        _rendererRed.enabled = false;
        _rendererGreen.enabled = true;

        // Removes only this component, not the GameObject, so later triggers do nothing while the
        // green state and the button model stay in place.
        Destroy(this);
    }
}
