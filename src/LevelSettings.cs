/*
 * Holds a LevelLightingStyle value set in the Inspector; this class has no logic of its own.
 */
using UnityEngine;

public class LevelSettings : MonoBehaviour
{
    public LevelLightingStyle LightingStyle;
}
