/*
 * Balloon-pop counterpart of the audio manager. It reads the music flag from the balloon-pop
 * manager and fades only the fruit children, with no blender parent.
 */
using System.Xml.Serialization;
using UnityEngine;

public class mgr_Audio_BalloonPop : MonoBehaviour {

	public static mgr_Audio_BalloonPop s_Instance;
	public GameObject fruitParent;
	
	private AudioClip currAudioClip;
	
	public void Awake(){
		s_Instance = this;
	}
	
	/// <summary>
	/// Themes start on levels 0, 2 and 4 here; any other level keeps the playing clip.
	/// </summary>
	public void PlayTheme(int theLevel){
		if(mgr_BalloonPop.s_Instance.isMUSActive){
			if(theLevel==0){
				currAudioClip = (AudioClip)Resources.Load("mus_AO_Theme");
				audio.clip = currAudioClip;
				audio.Play();
			}else if(theLevel==2){
				currAudioClip = (AudioClip)Resources.Load("mus_AO_Theme2");
				audio.clip = currAudioClip;
				audio.Play();
			}else if(theLevel==4){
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
	/// Music drops to 0.3 and fruit to 0.1; RaiseAudioLevels brings them back to 1.0 and 0.5.
	/// </summary>
	public void LowerAudioLevels(){
		iTween.AudioTo(gameObject,0.3f,1,1);
		fruitParent.BroadcastMessage("ChangeAudioLevel",0.1f,SendMessageOptions.DontRequireReceiver);
	}
	
	public void RaiseAudioLevels(){
		iTween.AudioTo(gameObject,1.0f,1,1);
		fruitParent.BroadcastMessage("ChangeAudioLevel",0.5f,SendMessageOptions.DontRequireReceiver);
	}
	
	public void DuckVol(float level){
		iTween.AudioTo(gameObject,level,1,1);
	}
}
