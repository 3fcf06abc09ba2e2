// Stand-in for the EZGUI library's UIPanelManager: plain, prints the panel brought in.
using UnityEngine;
using UnityStub;

public class UIPanelManager : MonoBehaviour {
	public void BringIn(string panel) {
		Show(panel);
	}

	public void BringInImmediate(string panel) {
		Show(panel);
	}

	void Show(string panel) {
		Engine.Print("panel " + panel);
	}
}
