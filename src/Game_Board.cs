using UnityEngine;

/// <summary>
/// The classic serving board. Moves between the load and serve positions and carries the current
/// fruit as a child.
/// </summary>
public class Game_Board : MonoBehaviour {
	/// <summary>
	/// The IDs ReadyForLoad gives by tag. Orange indexes its welcome clips by them.
	/// </summary>
	public enum FruitType { Apple, Banana, Tomato, Cantaloupe, Pineapple, Strawberry, Figglecorn, Holiday, Special }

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

	private GameObject currFruit;
	private FruitType fruitType;

	public void Awake() {
		transform.position = myLoadPos;
	}

	/// <summary>
	/// When the move finishes, ReadyForServe hands the fruit over.
	/// </summary>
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
		// If the board is away from the load position it returns quickly first, and ReadyForLoad
		// runs when the tween completes.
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
	public void TimerExpired() {
		// A load or serve still under way is stopped with its oncomplete, and this move has none,
		// so an expired round never serves.
		iTween.Stop(this.gameObject);
		iTween.MoveTo(this.gameObject,
			iTween.Hash(
				"position",		myLoadPos,
				"time",			4f
				)
			);
	}

	public void ReadyForServe() {
		mgr_Game.s_Instance.ServeFruit();
		Orange.s_Instance.FruitServed((int)fruitType, currFruit);
	}
	public void ReadyForLoad() {
		// Parenting comes first so the offsets below are relative to the board.
		currFruit.transform.parent = transform;

		// set the offset and the identifier
		string tag = currFruit.gameObject.tag;
		// An unmatched tag keeps the previous fruitType and position.
		if (tag == "Apple") {
			currFruit.transform.localPosition = appleOffset;
			fruitType = FruitType.Apple;
		}
		else if (tag == "Banana") {
			currFruit.transform.localPosition = bananaOffset;
			fruitType = FruitType.Banana;
		}
		else if (tag == "Tomato") {
			currFruit.transform.localPosition = tomatoOffset;
			fruitType = FruitType.Tomato;
		}
		else if (tag == "Cantaloupe") {
			currFruit.transform.localPosition = cantaloupeOffset;
			fruitType = FruitType.Cantaloupe;
		}
		else if (tag == "Pineapple") {
			currFruit.transform.localPosition = pineappleOffset;
			fruitType = FruitType.Pineapple;
		}
		else if (tag == "Strawberry") {
			currFruit.transform.localPosition = strawberryOffset;
			fruitType = FruitType.Strawberry;
		}
		else if (tag == "Figglecorn") {
			currFruit.transform.localPosition = figglecornOffset;
			fruitType = FruitType.Figglecorn;
		}
		else if (tag == "Holiday") {
			currFruit.transform.localPosition = holidayOffset;
			fruitType = FruitType.Holiday;
		}
		else if (tag == "Special") {
			currFruit.transform.localPosition = specialOffset;
			fruitType = FruitType.Special;
		}

		ServeFruit();
	}
}
