using UnityEngine;

/// <summary>
/// Drives the white screen flash: a fade to opaque, then straight back to transparent, and then it
/// reports NukeComplete.
/// </summary>
public class NukeBlast : MonoBehaviour
{
	public enum States
	{
		Inactive,
		FadeIn,
		FadeOut
	};
	
	public States myState;

	public Material NukeMat;
	private Color currColor = new Color(1,1,1,0.0f);
	private Color opaque = new Color(1,1,1,1.0f);
	private Color trans = new Color(1,1,1,0.0f);
	private Color mid = new Color(1,1,1,0.85f);	// only when paused
	private float alphaTarget;

	public float alphaBuffer;
	
	public float fadeInTime;
	public float fadeOutTime;
	
	private float myStartTime;
	private float myFinishTime;
	
	private void Awake()
	{
		// Starting at alpha 0 keeps the flash material from showing white before any nuke.
		Transition();	// set us to be transparent to prevent that final 'white flash' we see initially
	}

	//change To opaque White, start clock
	private void FadeIn()
	{
		NukeMat.color = trans;
		currColor.a = NukeMat.color.a;
		
		myStartTime = Time.time;				// start our 'clock'
		myFinishTime = myStartTime + fadeInTime;// how long will this implode take to happen
		
		myState = States.FadeIn;
	}
	
	private void FadeOut()
	{
		NukeMat.color = opaque;
		currColor.a = NukeMat.color.a;
				
		myStartTime = Time.time;				// start our 'clock'
		myFinishTime = myStartTime + fadeOutTime;// how long will this implode take to happen
		myState = States.FadeOut;
	}
	
	void Paused()
	{
		NukeMat.color = mid;
		currColor.a = NukeMat.color.a;
	}
	
	void Transition()
	{
		NukeMat.color = trans;
		currColor.a = NukeMat.color.a;
	}
	
	void Resumed()
	{
		NukeMat.color = trans;
		currColor.a = NukeMat.color.a;
	}
	
	// Update is called once per frame
	void Update ()
	{
		//----- FADE IN
		if( myState == States.FadeIn )
		{
			// The fade ends once alpha is within alphaBuffer of full. If t passes 1, f goes past
			// the target, which also ends it.
			if( (currColor.a < opaque.a - alphaBuffer) )
			{
				// t is the fraction of the fade time that has passed. Each frame blends from the
				// current alpha, not the starting one. For example, alpha 0 at t 0.5 gives 0.5;
				// later frames start from that.
				float t = (Time.time - myStartTime) / (myFinishTime - myStartTime);
				float f = (t * (opaque.a - NukeMat.color.a)) + NukeMat.color.a;
				currColor.a = f;
				NukeMat.color = currColor;
			}
			else
			{
				// done with FadeIn
				myState = States.Inactive;
				
				// go straight into FadeOut
				FadeOut();
			}
		}
		else
		//----- FADE OUT
		if( myState == States.FadeOut )
		{
			if( currColor.a > trans.a + alphaBuffer )
			{
				float t = (Time.time - myStartTime) / (myFinishTime - myStartTime);
				float f = (t * (trans.a - NukeMat.color.a)) + NukeMat.color.a;
				currColor.a = f;
				NukeMat.color = currColor;
			}
			else
			{
				// done with FadeOut
				myState = States.Inactive;

				// This runs only after the whole in-and-out cycle has finished.
				mgr_Game.s_Instance.NukeComplete();
			}
		}
	}
}
