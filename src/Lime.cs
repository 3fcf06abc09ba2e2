/*
 * Rolls a lime across a row: PlaceLime drops its parent at a random edge of the middle or back
 * row, and MoveLime sends it toward the centre. Each frame Update translates the parent along x
 * and spins the lime. When the lime is hit by a trigger, it plays an optional yelp and sends
 * AddPower to micro. Leaving the bounds or being hit calls ResetLime, which parks the parent back
 * at its Awake position.
 */
using UnityEngine;

public class Lime : MonoBehaviour
{
		public Transform myParentTrans;
		private Vector3 myStartPos;
		public Vector2 middleRowXStart;
		public Vector2 backRowXStart;
		public float middleRowZPos;
		public float backRowZPos;
		private bool moveActive;
		private int myDir;
		public GameObject micro;
		private float currSpeed = 0.5f;
		private AudioClip sfx_LimeHit;

		private void Awake ()
		{
				// Recorded in Awake, which runs before Start, so ResetLime always has a home
				// position to return to.
				myStartPos = myParentTrans.position;
		}


		// Use this for initialization
		void Start ()
		{
				Init ();
		}

		// Update is called once per frame
		void Update ()
		{
				if (moveActive) {
						// Moves only while x is strictly between -12.5 and 12.5; reaching either
						// edge, or being placed outside it, resets the lime.
						if (myParentTrans.position.x < 12.5f && myParentTrans.position.x > -12.5f) {
								//move along the x-axis
								float movementX = Time.deltaTime * currSpeed * myDir;
								myParentTrans.Translate (movementX, 0, 0);
								//rotate
								int rotationAngle = 22 * ((myDir) * -1);
								transform.Rotate (Vector3.forward, Time.deltaTime * rotationAngle, Space.World);
						} else {
								ResetLime ();
						}
			
				}
		}

		void OnTriggerEnter (Collider other)
		{
				if (mgr_Game.s_Instance.isSFXActive) {
						audio.PlayOneShot (sfx_LimeHit);
				}
				// Notifies micro by message name, then returns the lime to its start so it can be
				// placed again.
				micro.SendMessage ("AddPower");
				ResetLime ();
		}

		void Init ()
		{
				if (mgr_Game.s_Instance.isSFXActive) {
						sfx_LimeHit = (AudioClip)Resources.Load ("vo_Lime_Yelp");
				}
				moveActive = false;
		}

		private void PlaceLime ()
		{
				// Ignored while a lime is already moving, so a second call doesn't teleport it
				// mid-roll.
				if (moveActive == false) {
						//place me in the middle row or the back row
						if (Random.Range (0, 2) == 1) {
								PlaceOnMiddleRow ();
						} else {
								PlaceOnBackRow ();
						}
						MoveLime ();
				}
		}

		private void PlaceOnMiddleRow ()
		{
				//choose an xStart position
				if (Random.Range (0, 2) == 1) {
						myParentTrans.position = new Vector3 (middleRowXStart.x, -4.4f, middleRowZPos);
				} else {
						myParentTrans.position = new Vector3 (middleRowXStart.y, -4.4f, middleRowZPos);
				}
		}

		private void PlaceOnBackRow ()
		{
				//choose an xStart position
				if (Random.Range (0, 2) == 1) {
						myParentTrans.position = new Vector3 (backRowXStart.x, -4.4f, backRowZPos);
				} else {
						myParentTrans.position = new Vector3 (backRowXStart.y, -4.4f, backRowZPos);
				}
		}

		private void MoveLime ()
		{
				currSpeed = 0.5f;
				// A start at x < 0 moves right, otherwise left, so the lime always heads toward x
				// = 0.
				if (myParentTrans.position.x < 0) {
						myDir = 1;
				} else {
						myDir = -1;
				}
				moveActive = true;
		}

		public void ResetLime ()
		{
				moveActive = false;
				// Speed stays 0 until MoveLime restores 0.5.
				currSpeed = 0;
				myParentTrans.position = myStartPos;
		}
}
