/*
 * Keeps serialized references to textures so Unity loads them together with the scene.
 */
using UnityEngine;

public class PreloadStuff : MonoBehaviour
{
    [SerializeField]
    private Texture2D[] _textures;
}
