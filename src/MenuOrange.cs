/*
 * Plays the menu orange's voice line for the current platform index, moves its mouth while the
 * audio plays, and shows the presents splash once it stops.
 */
using UnityEngine;

public class MenuOrange : MonoBehaviour
{
	public PackedSprite mySprite;
	bool mouthMove;
	AudioClip currAudioClip;
	
	public string[] voMyTalk;
	
	public void PlayVoice()
	{
		this.audio.Stop();
		currAudioClip = (AudioClip)Resources.Load(voMyTalk[mgr_Settings.s_Instance.iPlatform]);
		this.audio.clip = currAudioClip;
		this.audio.Play();
		mySprite.PlayAnim(1);
		mouthMove = true;
	}
	
	void Update()
	{
		if (mouthMove)
		{
			// if we're not talking anymore, stop moving the mouth
			if (!this.audio.isPlaying)
			{
				currAudioClip = null;
				mouthMove = false;
				mySprite.PlayAnim(0);
				
				// display presents splash
				mgr_Menu.s_Instance.PresentsSplash();
			}
		}
	}
	
	public void Roll()
	{
		// Rotates one full turn about z over three seconds.
		iTween.RotateBy(this.gameObject, new Vector3(0,0,1), 3f);
	}
}
