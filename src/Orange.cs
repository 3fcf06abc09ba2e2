using UnityEngine;
using System.Collections;

/// <summary>
/// The voiced host. It plays one clip at a time, ducks the music while talking and animates its
/// mouth until the clip ends.
/// </summary>
public class Orange : MonoBehaviour
{
	//------------------------------------------------------------------------
	// Keep track of the Orange's internal state:
	//	Talking		= 0
	//	Listening	= 1
	//-------------------------------------------------------------------------
	public int myState;
	
	public PackedSprite mySprite;
	
	//-------------------------------------------------------------
	public static Orange s_Instance;
	
	private bool mouthMove;
	
	public GameObject cuttingBoard;
	
	//-------------------------------------------------------------
	// Orange's voiceover responses
	//-------------------------------------------------------------
	// RSG
	public AudioClip[] voRSG;
	
	// Fruit served
	public AudioClip[] voFruitWelcome;
	
	public int rndFruitServed = 1;
	
	// Fruit entered the right blender hole
	public int rndFlickDelay = 1;
	
	// Bonus fruit enters the right blender hole
	public AudioClip[] voBlenderEnter;
	public int rndBlenderEnter = 1;
	
	// Once the fruit has stopped bouncing
	public int rndBlenderDone = 1;
	
	// When an ordered fruit is 'killed' on the board
	public int rndGenericKill = 1;
	
	// BuddyBlender message
	public AudioClip[] voBuddyTalk;
	public AudioClip voBuddyHit;
		
	// VentBoard message
	public AudioClip voBankShot;
	public AudioClip voBoardEnter;
	public AudioClip voMegaBonus;
	public AudioClip voLevelUp;
	
	// GameOver message
	public AudioClip[] voGameOver;
	
	//HighScore message
	public AudioClip voNewHS;

	// balloon bonus enter
	public AudioClip voBalloonEnter;
	
	// fruit blitz bonus enter
	public AudioClip voBalloonBonus;
	
	// holiday bonus enter
	public AudioClip voHolidayBonus;

	// microwave open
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
	
	private Fruit fruitToRespond;
	private bool fruitResponse;
	
	public void Awake()
	{
		s_Instance = this;
	}
		
	public void Update()
	{
		// check for when the audio has stopped, so we can stop flapping lips
		if( mouthMove && !this.audio.isPlaying )
		{
			currAudioClip = null;
			mouthMove = false;
			mySprite.PlayAnim(0);
			
			// raise the music level up again
			mgr_Audio.s_Instance.RaiseAudioLevels();
			
			//-------------------------------------------------------------
			if( fruitResponse )
			{
				// before reversing this, grab a reference to the fruit that caused it.  if the fruit is zero, we'll skip this section
				// Have to do this here, since this is our only way of knowing when the VO is done.  
				// Don't want to kick off an overlapping voiceover
				
				fruitResponse = false;
				
				// now start our fruit talking
				if( fruitToRespond != null )
				{
					// The fruit only answers if it is still on the board when the host stops
					// talking. A fruit already gone stays silent.
					if( fruitToRespond.myState == (int)Fruit.FruitState.OnBoard )
					{
						fruitToRespond.PlayFruitWelcomeResponse();
					}
				}
			}
		}
	}
	
	public void Init()
	{
		// start off in idle state
		myState = (int)OrangeState.Listening;
	}

	//-------------------------------------------------------------------
	// External cues
	//-------------------------------------------------------------------
	public void RSG(int theStage)
	{
		if( mgr_Game.s_Instance.isVOActive )
		{
			currAudioClip = voRSG[theStage];
			PlayOrangeAudio();
		}
	}
	
	// Fruit served
	public void FruitServed(int theFruit, GameObject fruitServed)
	{
		// Each fruit type is welcomed at most once, since nothing here sets these flags back. A
		// welcome is skipped entirely if another clip is playing.
		if( mgr_Game.s_Instance.isVOActive && !this.audio.isPlaying )
		{
			// if we serve more than one fruit of the same type, we're done
			// otherwise, queue up the response we haven't served previously
			
			if( theFruit == (int)Game_Board.FruitType.Apple && !appleServed )
			{
				// voFruitWelcome is indexed by the FruitType value, so its order must match that
				// enum.
				currAudioClip = voFruitWelcome[theFruit];
				PlayOrangeAudioFruitServed(fruitServed);
				
				appleServed = true;
			}
			else
			if( theFruit == (int)Game_Board.FruitType.Banana && !bananaServed )
			{
				currAudioClip = voFruitWelcome[theFruit];
				PlayOrangeAudioFruitServed(fruitServed);
				
				bananaServed = true;
			}
			else
			if( theFruit == (int)Game_Board.FruitType.Tomato && !tomatoServed )
			{
				currAudioClip = voFruitWelcome[theFruit];
				PlayOrangeAudioFruitServed(fruitServed);
				
				tomatoServed = true;
			}
			else
			if( theFruit == (int)Game_Board.FruitType.Cantaloupe && !cantaloupeServed )
			{
				currAudioClip = voFruitWelcome[theFruit];
				PlayOrangeAudioFruitServed(fruitServed);
				
				cantaloupeServed = true;
			}
			else
			if( theFruit == (int)Game_Board.FruitType.Pineapple && !pineappleServed )
			{
				currAudioClip = voFruitWelcome[theFruit];
				PlayOrangeAudioFruitServed(fruitServed);
				
				pineappleServed = true;
			}
			else
			if( theFruit == (int)Game_Board.FruitType.Strawberry && !strawberryServed )
			{
				currAudioClip = voFruitWelcome[theFruit];
				PlayOrangeAudioFruitServed(fruitServed);
				
				strawberryServed = true;
			}
			else
			if( theFruit == (int)Game_Board.FruitType.Figglecorn && !figglecornServed )
			{
				currAudioClip = voFruitWelcome[theFruit];
				PlayOrangeAudioFruitServed(fruitServed);
				
				figglecornServed = true;
			}
			else
			if( theFruit == (int)Game_Board.FruitType.Holiday && !holidayServed )
			{
				currAudioClip = voFruitWelcome[theFruit];
				PlayOrangeAudioFruitServed(fruitServed);
				
				holidayServed = true;
			}
			else
			if( theFruit == (int)Game_Board.FruitType.Special && !specialServed )
			{
				currAudioClip = voFruitWelcome[theFruit];
				PlayOrangeAudioFruitServed(fruitServed);
				
				specialServed = true;
			}
		}
	}
	
	// fruit enters from blender
	public void BlenderEnter(string theFruit, bool isBank)
	{
		// The bank-shot line doesn't check isPlaying, so it cuts off any clip already playing.
		if( isBank )
		{
			StartCoroutine(mgr_Game.s_Instance.ShowMessage((int)mgr_Game.Messages.Bank));

			// play VO for bank message
			if( mgr_Game.s_Instance.isVOActive )
			{
				currAudioClip = voBankShot;
				PlayOrangeAudio();
			}
		}
		else
		// just do some random "wowza" stuff, and let that be it
		if( mgr_Game.s_Instance.isVOActive && !this.audio.isPlaying && (Random.Range(1, rndBlenderEnter) == 1) )
		{
			int randomClip = Random.Range(0, voBlenderEnter.Length);
			currAudioClip = voBlenderEnter[randomClip];
			PlayOrangeAudio();
		}
	}
	
	public void BoardEnter()
	{
		if( mgr_Game.s_Instance.isVOActive && !this.audio.isPlaying )
		{
			currAudioClip = voBoardEnter;
			
			// The board message waits twice the clip's length, or 2 seconds when the host stays
			// silent. It shows either way.
			StartCoroutine(BoardComplete(currAudioClip.length * 2.0f));
			
			PlayOrangeAudio();
		}
		else
		{
			StartCoroutine(BoardComplete(2.0f));
		}		
	}
	
	public IEnumerator BoardComplete(float theDelay)
	{
		yield return new WaitForSeconds(theDelay);
		
		// go...
		StartCoroutine(mgr_Game.s_Instance.ShowMessage((int)mgr_Game.Messages.Board));
		
		// remove the cutting board
		cuttingBoard.SendMessage("KillFruit");
	}
	
	// when the player opens the cabinets...
	public void CabinetOpened()
	{
		if( mgr_Game.s_Instance.isVOActive && !this.audio.isPlaying )
		{
			// Level 1 uses voBuddyTalk[0], so the array needs one clip per level.
			int theLevel = mgr_Game.s_Instance.currLevel - 1;
			currAudioClip = voBuddyTalk[theLevel];
			
			StartCoroutine(CabinetComplete(currAudioClip.length * 2.0f));
			
			PlayOrangeAudio();
		}
		else
		{
			StartCoroutine(CabinetComplete(4.0f));
		}		
	}

	public IEnumerator CabinetComplete(float theDelay)
	{
		yield return new WaitForSeconds(theDelay);
		
		Kitchen.s_Instance.BuddyStart();
	}
	
	public void BuddyHit()
	{
		if( mgr_Game.s_Instance.isVOActive && !this.audio.isPlaying )
		{
			currAudioClip = voBuddyHit;
			PlayOrangeAudio();
		}
	}
	
	// we're entering the vent bonus phase
	public void VentEnter()
	{
		if( mgr_Game.s_Instance.isVOActive && !this.audio.isPlaying )
		{
			currAudioClip = voMegaBonus;
			PlayOrangeAudio();
		}
	}
	
	//-------------------
	// EXTRA BONUS
	//-------------------
	// Balloon enter
	public void BalloonEnter()
	{
		if( mgr_Game.s_Instance.isVOActive && !this.audio.isPlaying )
		{
			// Range(0,2) returns 0 or 1, so the balloon line plays half the time.
			if( Random.Range(0,2) == 1 )
			{
				currAudioClip = voBalloonEnter;
				PlayOrangeAudio();
			}
		}
	}
	
	// Balloon complete
	public void BalloonScore()
	{
		if( mgr_Game.s_Instance.isVOActive && !this.audio.isPlaying )
		{
			currAudioClip = voBalloonBonus;
			PlayOrangeAudio();
		}
		
		// The delay uses the clip's length even when voice is off, so the message timing stays the
		// same.
		StartCoroutine(BalloonBonusMsg(voBalloonBonus.length * 2.0f));
	}
	
	// Holiday complete
	public void HolidayScore()
	{
		if( mgr_Game.s_Instance.isVOActive && !this.audio.isPlaying )
		{
			currAudioClip = voHolidayBonus;
			PlayOrangeAudio();
		}
		
		StartCoroutine(HolidayBonusMsg(voHolidayBonus.length * 2.0f));
	}
	
	//-------------------
	// MICRO
	//-------------------
	// Micro open
	public void MicroOpen()
	{
		if( mgr_Game.s_Instance.isVOActive && !this.audio.isPlaying )
		{
			currAudioClip = voMicroOpen;
			PlayOrangeAudio();
		}
	}
	
	// Level Up
	public void LevelUp()
	{		
		if( mgr_Game.s_Instance.isVOActive && !this.audio.isPlaying )
		{
			currAudioClip = voLevelUp;
			PlayOrangeAudio();
		}

		StartCoroutine(LvlUpMsg(voLevelUp.length * 2.0f));
		
	}
	
	public IEnumerator LvlUpMsg(float theDelay)
	{
		yield return new WaitForSeconds(theDelay);
		StartCoroutine(mgr_Game.s_Instance.ShowMessage((int)mgr_Game.Messages.LevelUp));
	}
	
	public IEnumerator BalloonBonusMsg(float theDelay)
	{
		yield return new WaitForSeconds(theDelay);
		StartCoroutine(mgr_Game.s_Instance.ShowMessage((int)mgr_Game.Messages.BalloonBonus));
	}
	
	public IEnumerator HolidayBonusMsg(float theDelay)
	{
		yield return new WaitForSeconds(theDelay);
		StartCoroutine(mgr_Game.s_Instance.ShowMessage((int)mgr_Game.Messages.HolidayBonus));
	}
		
	// Game over
	public void GameOver()
	{
		if( mgr_Game.s_Instance.isVOActive )
		{
			// Three game-over lines: level 1, levels 2 to 4, and level 5 and up.
			if( mgr_Game.s_Instance.currLevel < 2 )
			{
				currAudioClip = voGameOver[0];
				PlayOrangeAudio();
			}
			else if( mgr_Game.s_Instance.currLevel < 5 )
			{
				currAudioClip = voGameOver[1];
				PlayOrangeAudio();
			}
			else if( mgr_Game.s_Instance.currLevel >= 5 )
			{
				currAudioClip = voGameOver[2];
				PlayOrangeAudio();
			}
		}
	}
	
	// New high score!
	public void NewHS()
	{
		if( mgr_Game.s_Instance.isVOActive )
		{
			currAudioClip = voNewHS;
			PlayOrangeAudio();
		}
	}

	// make us talky
	public void PlayOrangeAudio()
	{
		// move our levels down a touch
		mgr_Audio.s_Instance.LowerAudioLevels();
			
		// Play the audio you attach to this AudioSource component
		this.audio.Stop();
		this.audio.clip = currAudioClip;
		this.audio.Play();
		
		mySprite.PlayAnim(1);
		mouthMove = true;
	}
	
	public void PlayOrangeAudioFruitServed(GameObject fruitServed)
	{
		// move our levels down a touch
		mgr_Audio.s_Instance.LowerAudioLevels();
			
		// after the audio has stopped, we'll grab the fruit it was associated with so we know which fruit to 'talk' back
		this.audio.Stop();
		this.audio.clip = currAudioClip;
		this.audio.Play();
		
		mySprite.PlayAnim(1);
		mouthMove = true;
		
		// Update reads these once the clip ends. If fruitServed has no Fruit component,
		// fruitToRespond is null and no reply plays.
		fruitResponse = true;
		fruitToRespond = fruitServed.GetComponent<Fruit>();
	}
}
public enum OrangeState { Talking = 0, Listening = 1 }
