/*
 * Sets up the kitchen backdrop and publishes it as a static instance once Init runs. Init fixes
 * the playback speeds of the idle, cabinet and cap animations, clears the score text and sets the
 * state to 1. VentHit and DoorHit play a sound effect loaded from Resources, but only when sound
 * effects are enabled and the source is silent.
 */
using UnityEngine;
public class Mode_BalloonPop_Kitchen : MonoBehaviour {
	
	public static Mode_BalloonPop_Kitchen s_Instance;
	
	public Animation myAnim;
	
	public int myState;
	
	private int currCabinet;
	public GameObject myBuddy;
	public Vector2[] buddyLeftCabPos;
	public Vector2[] buddyRightCabPos;
	public PackedSprite myBuddyAnim;
	public string[] aniBuddyNormal;
	public string[] aniBuddyTalk;
	public string[] voBuddyTalk;
	public string[] voPearTalk;
	public string[] voMarshmallowTalk;
	public string[] voGPawLemmonTalk;
	public string[] voPassionTalk;
	public string[] voMidgetAppleTalk;
	public string[] voGrapefruitTalk;
	
	public GameObject dishes;
	
	private bool ventOpen;
	public GameObject ventTrigger;
	
	public Transform ventFruitTarget;
	public Color[] ventSplatterColors;
	
	public Material matVentSplatter;
	public ParticleEmitter ventSplatterLeft;
	public ParticleEmitter ventSplatterRight;
	
	
	private AudioClip currAudioClip;
	
	public GameObject myCam;
	
	public SpriteText fieldScore;
	public Transform fieldScoreTrans;
	public GameObject fieldScoreGO;
	
	public void Init() {
		s_Instance = this;
		
		// Open and knock clips run at half speed and close clips at 1.5 times speed, so cabinets
		// open slowly and shut quickly.
		myAnim.animation["idle"].speed = 1f;
		myAnim.animation["cabinet_ir_knock"].speed = 0.5f;
		myAnim.animation["cabinet_ir_close"].speed = 1.5f;
		myAnim.animation["cabinet_ir_open"].speed = 0.5f;
		myAnim.animation["cabinet_il_knock"].speed = 0.5f;
		myAnim.animation["cabinet_il_close"].speed = 1.5f;
		myAnim.animation["cabinet_il_open"].speed = 0.5f;
		myAnim.animation["cap_open"].speed = 0.5f;
		myAnim.animation["cap_close"].speed = 2f;
		
		// Moving the cap clips to layer 1 lets them play on top of the base-layer cabinet and idle
		// clips without stopping them.
		myAnim["cap_open"].layer = 1;
		myAnim["cap_close"].layer = 1;

		fieldScore.Text = string.Empty;
		
		myState = 1;
	}
	
	public void VentHit(){
		// The isPlaying check drops repeated hits while a sound is still playing instead of
		// stacking overlapping effects.
		if(!audio.isPlaying && mgr_BalloonPop.s_Instance.isSFXActive){
			currAudioClip = (AudioClip)Resources.Load("sfx_VentHit");
			audio.PlayOneShot(currAudioClip);
		}	
	}
	
	public void DoorHit(){
		if(!audio.isPlaying && mgr_BalloonPop.s_Instance.isSFXActive){
			currAudioClip = (AudioClip)Resources.Load("sfx_DoorHit");
			audio.PlayOneShot(currAudioClip);
		}	
	}
}
