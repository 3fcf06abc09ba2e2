using UnityEngine;

/// <summary>
/// The cutting board. Placed at one of its positions, it takes one flung fruit at a time and chops
/// it when the orange has announced it. Hidden, it waits at its start position and takes nothing.
/// </summary>
public class CuttingBoard : MonoBehaviour {
	public Vector3[] boardPositions;
	public Transform fruitSpot;
	public Transform fruitChop;

	private Vector3 myStartPos;
	private bool isActive;
	private GameObject boardFruit;

	void Awake () {
		// The start position is where the board waits while hidden.
		myStartPos = transform.position;
	}

	public void Init() {
		isActive = false;
		transform.position = myStartPos;
	}
	public void RandomPlace() {
		transform.position = boardPositions[Random.Range(0, boardPositions.Length)];
		isActive = true;
	}
	public void GameOver() {
		isActive = false;
		transform.position = myStartPos;
	}

	void OnTriggerEnter(Collider other) {
		Fruit fruit = other.gameObject.GetComponent<Fruit>();
		// Only a fruit in flight is taken, while the board is placed and free.
		if (isActive && boardFruit == null && fruit != null && fruit.myState == (int)Fruit.FruitState.InFlight) {
			boardFruit = fruit.gameObject;
			fruit.BoardKill(fruitSpot);
			mgr_Game.s_Instance.ScoreFruit(fruit.myScoreBasedOnLevel[mgr_Game.s_Instance.currLevel]);
			Orange.s_Instance.BoardEnter();
		}
	}

	/// <summary>
	/// Sent by Orange.BoardComplete. The halves appear where the fruit lay, the fruit goes home and
	/// the board is placed again.
	/// </summary>
	public void KillFruit() {
		Instantiate(fruitChop, boardFruit.transform.position, Quaternion.identity);
		boardFruit.SendMessage("BoardDone");
		boardFruit = null;
		RandomPlace();
	}
}
