using UnityEngine;

/// <summary>
/// A menu fruit that drifts across the screen and speaks a random line when tapped.
/// </summary>
public class ParadeFruit : MonoBehaviour
{
	private Transform myTrans;
	private Vector3 myStartPos;
	
	private bool isActive;
	
	private float resetXPos;		// because I'm not sure what the starting X position is yet
									// I'll grab it when we start, then flip/invert it into it's opposite value

	// Must point to the PackedSprite
	public PackedSprite mySprite;
	private bool mouthMove;

	private AudioClip currAudioClip;
	public string[] voMyTalk;
	
	void Start()
	{
		myTrans = transform;
		// This home position is where the fruit returns after StopMovement or after it finishes
		// crossing.
		myStartPos = myTrans.position;
	}

	// This routine is called by mgr_Menu when we're paging through the fruit
	public void StartMovement(Vector3 theStartPos)
	{
		iTween.Stop(gameObject, true);
		
		myTrans.position = theStartPos;
		
		// swap up the X position to negative
		resetXPos = theStartPos[0] * -1.0f;

		isActive = true;
	}

	// External call
	public void StopMovement()
	{			
		this.audio.Stop();
		iTween.Stop(gameObject, true);
		isActive = false;
		myTrans.position = myStartPos;
	}

	// External call, this is attached to a button that overlaps the parading text that we want preserved
	public void PlayVoice()
	{
		this.audio.Stop();
		
		// The int Range excludes the upper bound, so any entry of voMyTalk can be picked. The
		// entries are Resources paths, loaded on each tap.
		int rand = Random.Range(0,voMyTalk.Length);
		
		currAudioClip = (AudioClip)Resources.Load(voMyTalk[rand]);
				
		this.audio.clip = currAudioClip;
		this.audio.Play();
		
		mySprite.PlayAnim(1);
		mouthMove = true;
		
		iTween.PunchScale(gameObject, new Vector3(1.1f, 1.1f, 0.0f), 2.0f);
		
		// save the tap
		System.Collections.Generic.Dictionary<string,string> eventParams = new System.Collections.Generic.Dictionary<string, string>();
		// The tap is logged with the fruit's tag, so each parade fruit needs a distinct tag for
		// the data to be useful.
		eventParams.Add("Fruit",this.gameObject.tag);
		FlurryAndroid.logEvent("m_Parade Fruit Touched", eventParams);
	}

	void Update()
	{
		if( isActive )
		{
			// reverse path, such that we reset to the left
			if( myTrans.position.x < resetXPos )
			{
				// stop what we're doing
				isActive = false;
				
				// stop other motions on this object
				iTween.Stop(gameObject);

				// reset our position
				myTrans.position = myStartPos;
			}
			else
			{
				// A linear move over 50 seconds toward the mirrored x.
				iTween.MoveTo(gameObject, iTween.Hash("x", resetXPos, "time", 50.0f, "easetype", "linear"));
			}
		}
		
		// check for when the audio has stopped, so we can stop flapping lips
		if( mouthMove && !this.audio.isPlaying )
		{
			currAudioClip = null;
			mouthMove = false;
			mySprite.PlayAnim(0);
		}		
	}
}
