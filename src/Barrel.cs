/*
 * Holds one inspector-set duration, defaulting to three seconds, and no behaviour.
 */
using UnityEngine;

public class Barrel : MonoBehaviour
{
    public float blockDuration = 3f;
}
