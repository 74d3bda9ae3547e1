using UnityEngine;

/// <summary>
/// Base class for button effects. Subclasses override these hooks rather than the Unity messages.
/// </summary>
public class SceneButtonActivator : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		OnStart();
	}
	
	// Update is called once per frame
	void Update () 
	{
		OnUpdate();
	}

	public virtual void OnPress() {
	}

	public virtual void OnStart () {
	}

	public virtual void OnUpdate () {
	}
}
