/*
 * Sends AddPower to the micro object on the first trigger contact, then deactivates this object;
 * TriggerDelay re-arms the flag after a delay.
 */
using UnityEngine;
using System.Collections;

public class NukePowerTrigger : MonoBehaviour {

	public GameObject micro;
	bool isActive = true;
	
	void OnTriggerEnter (Collider other) {
		if (isActive == true) {
			micro.SendMessage("AddPower");
			// Clearing the flag means any further trigger entries send no more AddPower messages
			// until TriggerDelay resets it.
			isActive = false;
			this.gameObject.active = false;
        }
	}

	public IEnumerator TriggerDelay(float theDelay)  {
		yield return new WaitForSeconds(theDelay);
		isActive = true;
	}
}
