/*
 * Drives one fruit through idle (0), serving board (1) and airborne (2) states, turning the
 * manager's recorded swipe into a physics launch. Fling and BalloonDrop switch the rigidbody to
 * non-kinematic and start a countdown. ObjectHit and GroundHit restart that countdown, and Update
 * resets the fruit once killTime passes without a restart. ResetFruit puts the fruit back at the
 * pose, parent and state captured by Init and reports to the manager through FruitCheckIn, so Init
 * must run before any reset. Voice lines either play as one-shots or through PlayFruitAudio, whose
 * talking animation Update ends when the audio source falls silent.
 */
using UnityEngine;
public class Mode_BalloonPop_Fruit : MonoBehaviour {
	
	public enum Type {
		Apple,
		Banana,
		Cantaloupe,
		Pineapple,
		Strawberry,
		Tomato,
		Special,
		Holiday,
		Figglecorn
	}
	
	public Type myType;
	
	// 0 = idle, 1 = moving on serving board, 2 = flung by player
	public int myState;
	
	private Transform myParent;
	public PackedSprite mySprite;	
	
	private Vector3 myStartTrans;
	private Quaternion myStartRot;
	public Vector3 myLaunchTrans;
	
	// force to apply to this object towards it's target
	public float maxXForce, maxYForce, maxZForce;
	public float maxZRot;
	private float xMult, yMult;
	private float xVel, yVel, zVel, zRot;
		
	
	public AudioClip vo_myScream;
	public string[] voBalloonEnter;
	public string[] voWelcomeResponse;
	public int[] myScoreBasedOnLevel;
	public int uniqueHits;	
	private bool timerOn;
	private float startTime;
	private float livingTime;
	public float killTime;
	  
	public string lastHit = string.Empty;
	
	private AudioClip currAudioClip;
	private bool mouthMove;
	
	public void Update(){
		// Elapsed time is measured from the latest StartTimer call, so each hit buys the fruit
		// another killTime seconds.
		if(timerOn){
			livingTime = Time.time - startTime;
			
			if(livingTime >= killTime){
				StopTimer();
				ResetFruit();	
			}		
		}
		
		// Only PlayFruitAudio sets mouthMove, so a one-shot scream never triggers this return to
		// animation 0.
		if(mouthMove){
			if(!audio.isPlaying){
				currAudioClip = null;
				mouthMove = false;
				mySprite.PlayAnim(0);
			}	
		}	
	}
	
	public void Init() {
		myParent = transform.parent;
		myStartTrans = transform.position;
		myStartRot = transform.rotation;
		mouthMove = false;
	}
	
	public void MoveOnServingBoard() {
		myState = 1;	
	}
	
	public void Fling(){
		
		// Only a fruit on the serving board can be flung, which ignores repeated swipes on a fruit
		// already in the air.
		if(myState == 1){
			
			myState = 2;
			
			// The two halves are scaled separately so that xMult runs from -1 at the left edge to
			// 1 at the right edge. With width 1000, a stop at x 750 gives (750-500)/(1000-500) =
			// 0.5, and a stop at 250 gives (250-500)/500 = -0.5.
			if(mgr_BalloonPop.s_Instance.touchStopXPos > mgr_Settings.s_Instance.screenWidthHalf){
				xMult = ((mgr_BalloonPop.s_Instance.touchStopXPos - mgr_Settings.s_Instance.screenWidthHalf) / (mgr_Settings.s_Instance.screenWidth - mgr_Settings.s_Instance.screenWidthHalf));
			}else{
				xMult = ((mgr_BalloonPop.s_Instance.touchStopXPos - mgr_Settings.s_Instance.screenWidthHalf) / (mgr_Settings.s_Instance.screenWidthHalf));
			}
			
			// yMult exceeds 1 for swipes longer than maxSwipeDist, so the next lines cap the y and
			// z speeds, but not x.
			yMult = (mgr_BalloonPop.s_Instance.swipeDist / mgr_BalloonPop.s_Instance.maxSwipeDist);

			xVel = xMult * maxXForce;
			yVel = yMult * maxYForce;
			zVel = yMult * maxZForce;
			// The spin is negated, so a release to the right spins the fruit the opposite way
			// around z.
			zRot = -(xMult * maxZRot);
			if(yVel > maxYForce)yVel = maxYForce;	
			if(zVel > maxZForce)zVel = maxZForce;			
			
			rigidbody.isKinematic = false;
			rigidbody.AddRelativeForce(xVel, yVel, zVel, ForceMode.VelocityChange);
			rigidbody.AddRelativeTorque(0, 0, zRot, ForceMode.VelocityChange);
			
			StartTimer();
			
			//Play the fruit VO randomly, roughly 20% of the time
			if(mgr_BalloonPop.s_Instance.isVOActive){
				// Random.Range with ints excludes the upper bound and returns 0 to 4, so matching
				// 1 gives one chance in five.
				if(Random.Range(0,5) == 1){
					mySprite.PlayAnim(1);
					audio.PlayOneShot(vo_myScream);	
				}	
			}	
		}
	}
	
	public void WallHit(){
		ResetFruit();
	}
	
	public void PlayFruitAudio(){
		audio.Stop();
		audio.clip = currAudioClip;
		audio.Play();
		mySprite.PlayAnim("ani_Talk");
		mouthMove = true;	
	}	
	
	public void PlayFruitWelcomeResponse(){
		if(mgr_BalloonPop.s_Instance.isVOActive){
			// An empty response array skips silently, while an empty entry inside it logs the
			// warning below.
			if(voWelcomeResponse.Length > 0){
				int rndResponse = Random.Range(0, voWelcomeResponse.Length);
				string fruitResponse = voWelcomeResponse[rndResponse];
				
				if(!string.IsNullOrEmpty(fruitResponse)){
					audio.volume = 1;
					// The entry is a Resources path, and the clip is loaded each time a response
					// plays.
					currAudioClip = (AudioClip)Resources.Load(fruitResponse);
					PlayFruitAudio();	
				}else{
					Debug.LogWarning("The fruit with tag '"+gameObject.tag+"' and name '"+gameObject.name+"' does not have any voWelcomeResponse audio clips in the inspector.");	
				}
			}
		}
	}

	public void BalloonDrop(){
		myState = 2;
		
		if(mgr_BalloonPop.s_Instance.isVOActive){
			// 0 or 1 is returned, so the scream plays half the time, first cutting off any talking
			// clip and its animation.
			if(Random.Range(0,2) == 1){
				
				if(mouthMove){
					audio.Stop();
					currAudioClip = null;
					mouthMove = false;
					mySprite.PlayAnim(0);
				}
				
				mySprite.PlayAnim(1);
				audio.PlayOneShot(vo_myScream);	
			}	
		}
		
		rigidbody.isKinematic = false;
		// The integer overload gives a random torque from -25 to 24 around the local forward axis.
		rigidbody.AddRelativeTorque(Vector3.forward * Random.Range(-25, 25));
		StartTimer();
	}		
	
	public void ResetFruit() {
		
		// Each reset checks in with the manager, whether it comes from the timer or from a wall
		// hit.
		mgr_BalloonPop.s_Instance.FruitCheckIn();
		timerOn = false;
		iTween.Stop(gameObject);
		rigidbody.isKinematic = true;
		transform.position = myStartTrans;
		transform.rotation = myStartRot;
		mySprite.StopAnim();
		mySprite.PlayAnim(0);
		lastHit = string.Empty;
		uniqueHits = 0;
		transform.parent = myParent;
		myState = 0;
		// killTime returns to 10 seconds on each reset, dropping any value set elsewhere.
		killTime = 10f;
	}
	
	public void ShelfHit(string shelfName){
		
		// Only the depth velocity is zeroed, and only while physics drives the fruit, so the fruit
		// keeps its sideways and vertical motion along the shelf.
		if(!rigidbody.isKinematic){ 
			Vector3 fruitVel = rigidbody.velocity;
			fruitVel.z = 0;
			rigidbody.velocity = fruitVel;	    
		}		
	}
	
	public void ObjectHit(string objectName){
		StartTimer();
		
		// Only changes between consecutive names count. Hits A, B, A give 3, while A, A give 1.
		if(lastHit != objectName){
			uniqueHits++;
		}
		lastHit = objectName;
	}
	
	public void GroundHit(){
		StartTimer();
	}
	
	public void StartTimer() {
		startTime = Time.time;
		timerOn = true;	
	}
	
	public void StopTimer() {	
		timerOn = false;	
	}
	
	public void ChangeAudioLevel(float level) {
		// Fades the audio to the given level over 0.5 seconds. The instant variant below uses 0
		// seconds.
		iTween.AudioTo(this.gameObject, level, 1, 0.5f);
	}
	
	public void ChangeAudioLevelInstantly(float level) {
		iTween.AudioTo(this.gameObject, level, 1, 0f);
	}	
}
