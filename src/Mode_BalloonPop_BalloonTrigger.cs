/*
 * Forwards any collider entering this trigger to ancestor handlers as BalloonHitByServedFruit,
 * passing this trigger along.
 */
using UnityEngine;
public class Mode_BalloonPop_BalloonTrigger : MonoBehaviour {
	
	public Mode_BalloonPop_Balloon balloonParent;
	public UltimateTimer balloonParentTimer;
	
	void OnTriggerEnter(Collider other) {
		
		SendMessageUpwards("BalloonHitByServedFruit" , this);
	}
}
