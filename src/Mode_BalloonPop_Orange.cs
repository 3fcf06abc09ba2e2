/*
 * Voices the host character and publishes it as a static instance in Awake. Each announcement puts
 * a clip into currAudioClip and starts it through PlayOrangeAudio or PlayOrangeAudioFruitServed.
 * Both lower the other game audio, play the clip and start the talking animation. Update watches
 * for the clip to finish, then restores the idle animation and audio levels and, after a fruit
 * welcome, asks that fruit to reply. Most announcements check the manager's voice setting first,
 * and the welcome and pop lines also give way to a line already playing.
 */
using UnityEngine;
public class Mode_BalloonPop_Orange : MonoBehaviour {
	
	public int myState;
	
	public static Mode_BalloonPop_Orange s_Instance;
	public PackedSprite mySprite;
	public Mode_BalloonPop_Results results;
	
	private bool mouthMove;
	public AudioClip[] voRSG;
	public AudioClip[] voWaveCount;
	public AudioClip[] voFruitWelcome;
	public AudioClip[] voBalloonPop;
	public AudioClip[] voBalloonMiss;
	public AudioClip[] voBuddyTalk;
	public AudioClip[] voGameOver;
	public AudioClip voBuddyHit;
	public AudioClip voBankShot;
	public AudioClip voBoardEnter;
	public AudioClip voMegaBonus;
	public AudioClip voLevelUp;
	public AudioClip voNewHS;
	public AudioClip voBalloonEnter;
	public AudioClip voBalloonBonus;
	public AudioClip voHolidayBonus;
	public AudioClip voMicroOpen;
	private AudioClip currAudioClip;
	
	private bool appleServed;
	private bool bananaServed;
	private bool tomatoServed;
	private bool cantaloupeServed;
	private bool pineappleServed;
	private bool strawberryServed;
	private bool holidayServed;
	private bool figglecornServed;
	private bool specialServed;
	
	private Mode_BalloonPop_Fruit fruitToRespond;
	private bool fruitResponse;

	public int rndBalloonPopped = 6;
	public int rndBalloonMissed = 6;
	
	public void Awake() {
		s_Instance = this;	
	}
		
	public void Update() {	
		if(mouthMove){		
			// Audio levels are raised only here, so a clip cut short by audio.Stop still gets one
			// raise when the later clip ends.
			if(!audio.isPlaying){
				currAudioClip = null;
				mouthMove = false;
				mySprite.PlayAnim(0);
				mgr_Audio_BalloonPop.s_Instance.RaiseAudioLevels();
				
				// The fruit's reply waits until the host has finished speaking, so the two voices
				// do not overlap.
				if(fruitResponse){
					fruitResponse = false;
					if(fruitToRespond != null){
						fruitToRespond.PlayFruitWelcomeResponse();
					}
				}				
			}	
		}
	}
	
	public void Init() {
		myState = 1;
	}
	
	public void RSG(int theStage) {
		if(mgr_BalloonPop.s_Instance.isVOActive){
			// theStage indexes the clip array directly, so it must lie within voRSG. The same
			// applies to voWaveCount below.
			currAudioClip = voRSG[theStage];
			PlayOrangeAudio();
		}
	}
	
	public void WaveCount(int theStage) {
		if(mgr_BalloonPop.s_Instance.isVOActive){
			currAudioClip = voWaveCount[theStage];
			PlayOrangeAudio();
		}
	}
		
	public void FruitServed(int theFruit, GameObject fruitServed) {
		if(mgr_BalloonPop.s_Instance.isVOActive){
			// A welcome that arrives while the host is speaking is dropped without setting its
			// flag, so a later serve of that fruit can still be greeted.
			if(!audio.isPlaying){
				// Each index is greeted at most once, because its flag is set after the first
				// welcome and never cleared here. Index 2 sets tomatoServed and index 6 sets
				// figglecornServed.
				if(theFruit == 0 && !appleServed){
					currAudioClip = voFruitWelcome[theFruit];
					PlayOrangeAudioFruitServed(fruitServed);
					appleServed = true;
				}else if(theFruit == 1 && !bananaServed){
					currAudioClip = voFruitWelcome[theFruit];
					PlayOrangeAudioFruitServed(fruitServed);
					bananaServed = true;
				}else if(theFruit == 2 && !tomatoServed){
					currAudioClip = voFruitWelcome[theFruit];
					PlayOrangeAudioFruitServed(fruitServed);
					tomatoServed = true;
				}else if(theFruit == 3 && !cantaloupeServed){
					currAudioClip = voFruitWelcome[theFruit];
					PlayOrangeAudioFruitServed(fruitServed);
					cantaloupeServed = true;
				}else if(theFruit == 4 && !pineappleServed){
					currAudioClip = voFruitWelcome[theFruit];
					PlayOrangeAudioFruitServed(fruitServed);
					pineappleServed = true;
				}else if(theFruit == 5 && !strawberryServed){
					currAudioClip = voFruitWelcome[theFruit];
					PlayOrangeAudioFruitServed(fruitServed);
					strawberryServed = true;
				}else if(theFruit == 6 && !figglecornServed){
					currAudioClip = voFruitWelcome[theFruit];
					PlayOrangeAudioFruitServed(fruitServed);
					figglecornServed = true;	
				}else if(theFruit == 7 && !holidayServed){
					currAudioClip = voFruitWelcome[theFruit];
					PlayOrangeAudioFruitServed(fruitServed);
					holidayServed = true;	
				}else if(theFruit == 8 && !specialServed){
					currAudioClip = voFruitWelcome[theFruit];
					PlayOrangeAudioFruitServed(fruitServed);
					specialServed = true;	
				}
			}
		}
	}
	
	public void BalloonPoppped() {
		if(mgr_BalloonPop.s_Instance.isVOActive){
			if(!audio.isPlaying){
				
				//will say something if this number hits 3
				int rndPopVO = Random.Range(1,6);
				
				if(rndPopVO == 3){
					int theSound = Random.Range(0, voBalloonPop.Length);
					currAudioClip = voBalloonPop[theSound];
					PlayOrangeAudio();						
				}				
			}
		}	
	}	
	
	public void GameOver() {
		if(mgr_BalloonPop.s_Instance.isVOActive){	
			// With a pop ratio of 0.65, the second branch picks voGameOver[1]. Below 0.5 picks
			// index 0, and 0.8 or more picks index 2.
			if(results.BalloonPopPercentValue < .5f){
				currAudioClip = voGameOver[0];
				PlayOrangeAudio();			
			}else if(results.BalloonPopPercentValue >= .5f && results.BalloonPopPercentValue < .8f){
				currAudioClip = voGameOver[1];
				PlayOrangeAudio();
			}else if(results.BalloonPopPercentValue >= .8f){
				currAudioClip = voGameOver[2];
				PlayOrangeAudio();
			}
		}
	}
	
	public void NewHS() {
		if(mgr_BalloonPop.s_Instance.isVOActive){
			// A new high score line interrupts any clip already playing, because PlayOrangeAudio
			// stops the source first.
			currAudioClip = voNewHS;
			PlayOrangeAudio();
		}
	}
	
	/// <summary>
	/// Setting mouthMove lets Update detect the end of this clip and undo the lowered levels.
	/// </summary>
	public void PlayOrangeAudio(){
		mgr_Audio_BalloonPop.s_Instance.LowerAudioLevels();
		audio.Stop();
		audio.clip = currAudioClip;
		audio.Play();
		mySprite.PlayAnim(1);
		mouthMove = true;	
	}	
	
	public void PlayOrangeAudioFruitServed(GameObject fruitServed){
		mgr_Audio_BalloonPop.s_Instance.LowerAudioLevels();
		audio.Stop();
		audio.clip = currAudioClip;
		audio.Play();
		mySprite.PlayAnim(1);
		mouthMove = true;
		
		// The pending fruit reply is stored here and played by Update. If another host line
		// replaces this clip first, the flag stays set and the fruit replies after that line
		// instead.
		fruitResponse = true;
		fruitToRespond = fruitServed.GetComponent<Mode_BalloonPop_Fruit>();	
	}
}
