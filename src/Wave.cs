using UnityEngine;

/// <summary>
/// Lets Unity show and save the balloons array in the inspector.
/// </summary>
[System.Serializable]
public class Wave {
	// list of configured balloon objects
	public GameObject[] balloons;
}
