using UnityEngine;
using System.Collections;

/// <summary>
/// Drives the microwave power-up. Three caught fruit arm it, the player opens the door, one fruit
/// is caught, and after a shake the board is nuked.
/// </summary>
public class Microwave : MonoBehaviour
{
	//------------------------------------------------------------------------
	// Keep track of the Microwave's internal state:
	//	DoorClosed	= 0
	//	DoorOpening	= 1
	//	DoorOpen	= 2
	//	DoorClosing	= 3
	//	Cooking		= 4
	//-------------------------------------------------------------------------
	public int myState;		// MicroState
	
	// Microwave parameters
	private int microPower;			// how many fruit we've caught
	private bool isActive;			// is the microwave door open

	public Animation myAnim;		// microwave animations
	public GameObject myTrigger;	// trigger collider that responds to fruit exiting blender
	public PackedSprite nukeButtonAnim;	// keep track of the sprite we're using for the Nuke button indicator
	
	public GameObject blast;		// when the Micro nukes, we need something to flash the screen white 
	private GameObject myFruit;		// a reference to the fruit we passed in through the device
	
	public Transform fruitPos;		// the "fruit holder" object where the fruit appears when it exits the blender
	
	// These offsets are added to the first position to place the fruit pane into the appropriate "holder" prior to the Cook() function being called
	public Vector3 appleOffset;
	public Vector3 bananaOffset;
	public Vector3 cantaloupeOffset;
	public Vector3 pineappleOffset;
	public Vector3 strawberryOffset;
	public Vector3 tomatoOffset;
	public Vector3 specialOffset;
	public Vector3 holidayOffset;
	public Vector3 figglecornOffset;
	
	public float openLength;		// how long we will allow the microwave to stay open, if no fruit is caught
	private float startOpenTime;	// we can time out if we reach "openLength" seconds
	private float currOpenTime;

	// The AudioClips for when the Micro button is pressed and inactive
	public AudioClip sfx_MicroButton_Inactive;
	public AudioClip sfx_MicroButton_Activated;
	public AudioClip sfx_MicroBeep;

	// The AudioClips for cooking the fruit
	public AudioClip sfx_MicroCooking;
	public AudioClip sfx_Nuke;

	// The AudioClips for opening the door
	public AudioClip sfx_DoorOpen;
	public AudioClip sfx_DoorClose;
	
	public SpriteText fieldScore;
	public Transform fieldScoreTrans;
	public GameObject fieldScoreGO;
	
	void Start()
	{
		Init();
	}

	void Update()
	{
	}
	
	public void Init()
	{
		fieldScore.Text = string.Empty;
		
		// setup our animations
		myAnim["idle"].speed = 4.0f;
		myAnim["open"].speed = 2.0f;
		myAnim["close"].speed = 4.0f;
		myAnim["shake"].speed = 4.0f;
		myAnim["shake"].wrapMode = WrapMode.Loop;

		myTrigger.active = false;
	}
	
	// Called by the trigger on the blender as the apple exits through the input hole on the micro
	// we'll keep track of all lifetime apples that have been dropped in here to know when to fire up the Micro
	public void AddPower()
	{
		// Power stops at 3, and fruit that exit while the door is open add nothing, so the charge
		// can't build during a catch.
		if( !isActive && microPower < 3 )
		{
			microPower++;
			
			if( mgr_Game.s_Instance.isSFXActive )
			{
				audio.PlayOneShot(sfx_MicroButton_Activated);
			}
			
			// A full charge shows sprite animation 4, not 3. Partial charges 1 and 2 use their own
			// count as the animation index.
			if (microPower == 3)
			{
				nukeButtonAnim.PlayAnim(4);
			}
			else
			{
				nukeButtonAnim.PlayAnim(microPower);
			}
		}
	}
	
	// Called externally by mgr_Game when we tap the Micro button in the UI
	public void OpenDoor()
	{
		// Opens only with a full charge, a closed door and time left on the game clock. Opening
		// spends the whole charge.
		if( !isActive && (microPower == 3) && !mgr_Game.s_Instance.timerExpired )
		{
			if( mgr_Game.s_Instance.isSFXActive )
			{
				audio.PlayOneShot(sfx_DoorOpen);
			}
		
			// reset our goal to "0"
			microPower = 0;
			
			nukeButtonAnim.PlayAnim(microPower);

			myAnim.Play("open");	// play the Open animation
			myTrigger.active = true;// activate the trigger which is the same size as the inside area of the micro
			
			isActive = true;		// activate the trigger
			Orange.s_Instance.MicroOpen();
			
			// This countdown does not use openLength. CloseDoor checks isActive, so if a catch has
			// already closed the door the call does nothing. An earlier opening's countdown is
			// stopped first, so it can't close this opening's door.
			StopCoroutine("MicroTimeout");
			StartCoroutine("MicroTimeout", 20.0f);	// start a countdown before the door closes again
		}
		
		// An open just above has set isActive, so this only runs when the tap was refused. It
		// plays the "inactive" sound then.
		if( !isActive && !mgr_Game.s_Instance.timerExpired )
		{
			if( mgr_Game.s_Instance.isSFXActive )
			{
				audio.PlayOneShot(sfx_MicroButton_Inactive);
			}
		}
	}
	
	// Wait for the given amount of time, then close the door
	private IEnumerator MicroTimeout(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		CloseDoor();
	}

	private void CloseDoor()
	{
		if( isActive )
		{
			if( mgr_Game.s_Instance.isSFXActive )
			{
				audio.PlayOneShot(sfx_DoorClose);
			}
		
			isActive = false;			// our door has been closed
			myTrigger.active = false;	// deactivate the trigger
			myAnim.Play("close");		// play the Close animation
		}		
	}
	
	// Called by the Blender as a fruit slides in on the trigger
	public void FruitCatch(GameObject fruit)
	{
		// Fruit reaching the trigger while the door is shut are ignored.
		if( isActive )
		{
			myFruit = fruit;			// grab the reference of the fruit pane
			myTrigger.active = false;	// deactivate the trigger so we don't get more fruit in here
			
			// We tag the fruit with its proper name, then use this to map the associated offset variable
				
			// I've had problems getting the compiled version of the game to work with a switch on string
			// which is unfortunate, since this behavior works fine in the editor
			
			// The "fruitPos" object has been attached to a GameObject in the scene at a position that's closer to the center
			// This keeps the blender from getting cluttered with fruit

			//-----------------------------------------------------------------------------
			string fruitTag = fruit.tag;
			
			// Tags without a branch here, such as "Special", get no offset or rotation. They go to
			// fruitPos as it stands.
			if( fruitTag == "Apple" )
			{
				fruitPos.transform.position += appleOffset;
			}
			else
			if( fruitTag == "Banana" )
			{
				fruitPos.transform.position += bananaOffset;
				fruitPos.transform.eulerAngles = new Vector3(0,0,90);
			}
			else
			if( fruitTag == "Tomato" )
			{
				fruitPos.transform.position += tomatoOffset;
			}
			else
			if( fruitTag == "Cantaloupe" )
			{
				fruitPos.transform.position += cantaloupeOffset;
			}
			else
			if( fruitTag == "Pineapple" )
			{
				fruitPos.transform.position += pineappleOffset;
				fruitPos.transform.eulerAngles = new Vector3(0,0,90);
			}
			else
			if( fruitTag == "Strawberry" )
			{
				fruitPos.transform.position += strawberryOffset;
				fruitPos.transform.eulerAngles = new Vector3(0,0,-60);
			}
			else
			if( fruitTag == "Figglecorn" )
			{
				// figglecorn
				fruitPos.transform.position += figglecornOffset;
				fruitPos.transform.eulerAngles = new Vector3(0,0,90);
			}
			else
			if( fruitTag == "Holiday" )
			{
				fruitPos.transform.position += holidayOffset;
			}

			//-----------------------------------------------------------------------------
			// Micro 'eats' the fruit object by sending it a message containing the end microwave transform
			fruit.SendMessage("MicroKill", fruitPos);

			// This resets the holder to its local origin so the next catch's offset starts from
			// the same place and doesn't add up.
			fruitPos.transform.localPosition = new Vector3(0,0,0);	// position is pretty well handled by our 'offset' adjustments above
			fruitPos.transform.eulerAngles = new Vector3(0,0,0);

			mgr_Game.s_Instance.MicroActive(true);
				
			// The door closes one second after the catch, then the beep countdown starts.
			StartCoroutine(CatchTimeout(1.0f));
		}
	}
	
	private IEnumerator CatchTimeout(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		CloseDoor();
		SetMicroTimer();
	}
	
	public void SetMicroTimer()
	{
		// The beep only plays with voice on, not with sound effects on. The wait is twice the
		// beep's length, or a fixed 2 seconds without voice.
		if( mgr_Game.s_Instance.isVOActive )
		{
			StartCoroutine(MicroTimer(sfx_MicroBeep.length * 2.0f));
			audio.PlayOneShot(sfx_MicroBeep);
		}
		else
		{
			StartCoroutine(MicroTimer(2.0f));
		}		
	}
	
	private IEnumerator MicroTimer(float time)
	{
		yield return new WaitForSeconds(time);
		CookFruit();
	}

	public void CookFruit()
	{		
		if( mgr_Game.s_Instance.isSFXActive )
		{
			audio.PlayOneShot(sfx_MicroCooking);
		}
		
		// If PauseTimer returns false, the fruit doesn't shake, nothing is nuked and isMicroActive
		// stays set.
		if( mgr_Game.s_Instance.PauseTimer() )
		{
			myAnim.Play("shake");			// play the Shake animation
			
			myFruit.SendMessage("ResetFruit");	// resume the fruit 'screen saver'
			
			StartCoroutine(CookTime(6.0f));						// wait for cookTime (as it shakes)
		}
	}
	
	// This coroutine shakes the Micro for X seconds, then indicates to the player, via the orange sprite, that we've "nuked" something, play a sound for dramatic flair as well
	private IEnumerator CookTime(float cookTime)
	{
		yield return new WaitForSeconds(cookTime);

		myAnim.Play("idle");		// back to idle...
		blast.SendMessage("FadeIn");// make the major white booyah effect
		mgr_Game.s_Instance.NukeBoard();
		
		if( mgr_Game.s_Instance.isSFXActive )
		{
			audio.PlayOneShot(sfx_Nuke);
		}
		
		// This clears the flag set by MicroActive(true) in FruitCatch, so the next catch can
		// start.
		mgr_Game.s_Instance.isMicroActive = false;
		mgr_Game.s_Instance.nukesThisGame++;
	}

	// Referenced by spawner.cs as the "last fruit off the board"
	public void ScoreNuke(int nukeMultiplier)
	{
		// The score scales with level and multiplier. For example, level 3 with multiplier 2 gives
		// 500 * 3 * 2 = 3000.
		int theScore = 500 * mgr_Game.s_Instance.currLevel * nukeMultiplier;
		mgr_Game.s_Instance.ScoreFruit(theScore);
		
		DisplayFieldScore(theScore);
	}
	
	public void DisplayFieldScore(int theScore)
	{
		fieldScore.Text = theScore.ToString();
		
		Hashtable args = new Hashtable();
		// MoveFrom starts the label 0.2 lower on y and rises to where it sits over 3 seconds. When
		// it finishes, FieldScoreComplete empties the text.
		args.Add("y",-0.2f);
		args.Add("time",3.0f);
		args.Add("oncomplete", "FieldScoreComplete");
		args.Add("oncompletetarget", this.gameObject);
		iTween.MoveFrom(fieldScoreGO, args);
		myAnim.Play("idle");
		
	}
	
	public void FieldScoreComplete()
	{
		fieldScore.Text = string.Empty;
	}
}
