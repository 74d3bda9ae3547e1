using UnityEngine;

public class SetRandomTextTk2d : MonoBehaviour
{
    [SerializeField]
    private string[] _texts;

    [SerializeField]
    private Renderer _renderer;

    // Use this for initialization
    void Start()
    {
        // Throws nothing if _texts is empty; Range(0, 0) returns 0.
        int randomIndex = Random.Range(0, _texts.Length);
        _renderer.enabled = true;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
