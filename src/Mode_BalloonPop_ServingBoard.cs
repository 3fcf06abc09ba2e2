/*
 * Holds one fruit on a board and moves it from a load position to a serve position. LoadFruit
 * stores the fruit and slides the board back to myLoadPos if needed. ReadyForLoad then parents the
 * fruit to the board, places it at an offset chosen by its tag, sets fruitID, and starts the
 * linear serve tween. When that tween ends, ReadyForServe tells the managers which fruit was
 * served.
 */
using UnityEngine;

public class Mode_BalloonPop_ServingBoard : MonoBehaviour {
	public Vector3 myLoadPos;
	public Vector3 myServePos;
	public float serveTime;

	// fruit offsets
	public Vector3 appleOffset;
	public Vector3 bananaOffset;
	public Vector3 cantaloupeOffset;
	public Vector3 pineappleOffset;
	public Vector3 strawberryOffset;
	public Vector3 tomatoOffset;
	public Vector3 holidayOffset;
	public Vector3 figglecornOffset;
	public Vector3 specialOffset;

	/// <summary>
	/// Set by LoadFruit and ReadyForLoad and read later by ReadyForServe, so calling LoadFruit
	/// again before the serve tween ends replaces them.
	/// </summary>
	private GameObject currFruit;
	private int fruitID;

	public void Awake() {
		Init();
	}
	public void Init() {
		transform.position = myLoadPos;
	}

	public void ServeFruit() {
		iTween.MoveTo(
			this.gameObject,
			iTween.Hash(
				"position",		myServePos,
				"time",			serveTime,
				"easetype",		"linear",
				"oncomplete",	"ReadyForServe"
				)
			);
	}
	public void LoadFruit(GameObject tFruit) {
		currFruit = tFruit;
		// If the board is already at the load position there is no tween to wait for, so
		// ReadyForLoad runs at once; otherwise the 0.125 s return tween calls it by name when it
		// ends.
		if (transform.position != myLoadPos) {
			iTween.MoveTo(this.gameObject,
				iTween.Hash(
					"position",		myLoadPos,
					"time",			0.125f,
					"oncomplete",	"ReadyForLoad"
					)
				);
		}
		else {
			ReadyForLoad();
		}
	}
	/// <summary>
	/// Unlike LoadFruit, these returns set no oncomplete, so no fruit is served afterwards.
	/// </summary>
	public void WaveExpired() {
		iTween.MoveTo(this.gameObject,
			iTween.Hash(
				"position",		myLoadPos,
				"time",			4f
				)
			);
	}
	public void GameOver() {
		iTween.MoveTo(this.gameObject,
			iTween.Hash(
				"position",		myLoadPos,
				"time",			2f
				)
			);
	}
	
	public void ReadyForServe() {
		mgr_BalloonPop.s_Instance.ServeFruit();
		Mode_BalloonPop_Orange.s_Instance.FruitServed(fruitID, currFruit);
	}
	public void ReadyForLoad() {
		// Parenting makes the fruit ride along with the board's serve tween, and the offsets below
		// are local to the board.
		currFruit.transform.parent = transform;

		// set the offset and the identifier
		string tag = currFruit.gameObject.tag;
		if (tag == "Apple") {
			currFruit.transform.localPosition = appleOffset;
			fruitID = 0;
		}
		else if (tag == "Banana") {
			currFruit.transform.localPosition = bananaOffset;
			fruitID = 1;
		}
		else if (tag == "Tomato") {
			currFruit.transform.localPosition = tomatoOffset;
			fruitID = 2;
		}
		else if (tag == "Cantaloupe") {
			currFruit.transform.localPosition = cantaloupeOffset;
			fruitID = 3;
		}
		else if (tag == "Pineapple") {
			currFruit.transform.localPosition = pineappleOffset;
			fruitID = 4;
		}
		else if (tag == "Strawberry") {
			currFruit.transform.localPosition = strawberryOffset;
			fruitID = 5;
		}
		else if (tag == "Figglecorn") {
			currFruit.transform.localPosition = figglecornOffset;
			fruitID = 6;
		}
		else if (tag == "Holiday") {
			currFruit.transform.localPosition = holidayOffset;
			fruitID = 7;
		}
		else if (tag == "Special") {
			currFruit.transform.localPosition = specialOffset;
			fruitID = 8;
		}

		ServeFruit();
	}
}
