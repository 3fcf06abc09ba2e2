using UnityEngine;

public class mgr_Music : MonoBehaviour {

    //#==> Instance Handle
    public static mgr_Music s_Instance = null;

    private AudioClip mus_Theme;

    //#*~> This built-in Unity Method is called when the script instance is loaded
    public void Awake(){
        //#==> Set instance handle
        s_Instance = this;

        Init();        
    }//---void Awake
	//----------------------------------------------------- END of BUILT-IN UNITY METHODS
	
	
	//#**************************************************
	//#**** Base Methods ******************************
	//#**************************************************

    private void Init() {
        // The theme is loaded from Resources by name, so audio.clip ends up null if that asset is
        // missing.
        mus_Theme = Resources.Load("mus_AO_Theme") as AudioClip;
        audio.clip = mus_Theme;
	}//---private void Init()
	public void PlayMusic(){
        // Play restarts the clip from the beginning, and the volume then fades to 1 over 2.5s.
        audio.Play();
        iTween.AudioTo(this.gameObject, 1, 1, 2.5f); 
	}//---public void PlayMusic()
    public void StopMusic()
    {
        // This fades the volume to 0 over 2.5s, and the source keeps playing silently.
        iTween.AudioTo(this.gameObject, 0f, 1f, 2.5f); 
    }//---public void StopMusic()
    
}
