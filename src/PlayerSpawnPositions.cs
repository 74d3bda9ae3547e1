/*
 * Holds a list of Transforms set in the Inspector; this class has no logic of its own.
 */
using UnityEngine;

public class PlayerSpawnPositions : MonoBehaviour
{
    public Transform[] Positions;
}
