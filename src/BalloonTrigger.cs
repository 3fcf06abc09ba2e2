/*
 * Forwards each trigger entry to BalloonHit on this object and its parents.
 */
using UnityEngine;

public class BalloonTrigger : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        SendMessageUpwards("BalloonHit", other.gameObject);
    }
}
