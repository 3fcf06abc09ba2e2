/*
 * Plays level theme music on this object's audio source and fades its volume with iTween. It also
 * tells every object under the fruit and blender parents to change their own audio level. Other
 * scripts reach it through the static instance.
 */
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Audio Manager for Almost Orange
/// </summary>

public class mgr_Audio : MonoBehaviour {

	public static mgr_Audio s_Instance;
	public GameObject fruitParent;
	public GameObject blenderParent;
	
	private AudioClip currAudioClip;
	
	/// <summary>
	/// Whichever instance wakes last becomes the shared instance.
	/// </summary>
	public void Awake(){
		s_Instance = this;
	}
	
	/// <summary>
	/// A new clip loads only for levels 1, 3 and 5, and only while music is enabled; other levels
	/// leave the current clip playing.
	/// </summary>
	public void PlayTheme(int theLevel){
		if(mgr_Game.s_Instance.isMUSActive){
			if(theLevel==1){
				currAudioClip = (AudioClip)Resources.Load("mus_AO_Theme");
				audio.clip = currAudioClip;
				audio.Play();
			}else if(theLevel==3){
				currAudioClip = (AudioClip)Resources.Load("mus_AO_Theme2");
				audio.clip = currAudioClip;
				audio.Play();
			}else if(theLevel==5){
				currAudioClip = (AudioClip)Resources.Load("mus_AO_Theme3");
				audio.clip = currAudioClip;
				audio.Play();
			}
		}
	}
	
	public void FadeOutTheme(){
		iTween.AudioTo(gameObject,0f,1,1);
	}
	
	/// <summary>
	/// Pitch stays 1 and each fade takes one second. Children without a ChangeAudioLevel handler
	/// are skipped without error.
	/// </summary>
	public void LowerAudioLevels(){
		iTween.AudioTo(gameObject,0.3f,1,1);
		fruitParent.BroadcastMessage("ChangeAudioLevel",0.1f,SendMessageOptions.DontRequireReceiver);
		blenderParent.BroadcastMessage("ChangeAudioLevel",0.1f,SendMessageOptions.DontRequireReceiver);
	}
	
	public void RaiseAudioLevels(){
		iTween.AudioTo(gameObject,1.0f,1,1);
		fruitParent.BroadcastMessage("ChangeAudioLevel",0.5f,SendMessageOptions.DontRequireReceiver);
		blenderParent.BroadcastMessage("ChangeAudioLevel",0.5f,SendMessageOptions.DontRequireReceiver);
	}
	
	public void DuckVol(float level){
		iTween.AudioTo(gameObject,level,1,1);
	}
}
