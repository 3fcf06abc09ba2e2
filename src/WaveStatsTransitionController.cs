using UnityEngine;

public class WaveStatsTransitionController : MonoBehaviour {
	// how long its gonna take to slide
	public float lengthOfTransition;
	// the page content objects
	public GameObject page1Content;
	public GameObject page2Content;
	// the start positions
	public Vector3 page1StartPos;
	public Vector3 page1EndPos;
	public Vector3 page2StartPos;
	public Vector3 page2EndPos;
	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// Only the page-1 tween blocks and unblocks input. Both tweens use the same length, so input
	/// returns when both finish.
	/// </summary>
	private void OnWaveBreakdownPressed () {
		// slide out page1
		iTween.MoveTo(page1Content, iTween.Hash("position", page1EndPos, "time", lengthOfTransition, "easetype", iTween.EaseType.easeInOutBounce, 
			"onstart", "BlockInput", "onstarttarget", gameObject, "oncomplete", "UnblockInput", "oncompletetarget", gameObject));
		// slide in page 2
		iTween.MoveTo(page2Content, iTween.Hash("position", page2EndPos, "time", lengthOfTransition, "easetype", iTween.EaseType.easeInOutBounce));
	}

	private void OnBackToPage1 () {
		// slide in page 1
		iTween.MoveTo(page1Content, iTween.Hash("position", page1StartPos, "time", lengthOfTransition, "easetype", iTween.EaseType.easeInOutBounce, 
			"onstart", "BlockInput", "onstarttarget", gameObject, "oncomplete", "UnblockInput", "oncompletetarget", gameObject));
		// slide out page 2
		iTween.MoveTo(page2Content, iTween.Hash("position", page2StartPos, "time", lengthOfTransition, "easetype", iTween.EaseType.easeInOutBounce));
	}

	private void BlockInput () {
		UIManager.instance.blockInput = true;
	}

	private void UnblockInput () {
		UIManager.instance.blockInput = false;
	}
}
