/*
 * Sits on each daily gift box. WebTextFileChecker marks the box whose gift is opened today, so its
 * particles play with the opening animation.
 */
using UnityEngine;

public class Gift : MonoBehaviour
{
    public bool particulActive;
}
