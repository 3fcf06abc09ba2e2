/*
 * Forwards each entering collider's object to FruitCatch on this object and its parents.
 */
using UnityEngine;

public class MicroTrigger : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		SendMessageUpwards("FruitCatch", other.gameObject);
	}
}
