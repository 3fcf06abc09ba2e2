// Stand-in for the EZGUI library's UIPanelManager: plain, prints and remembers the panel brought in.
using UnityEngine;
using UnityStub;

public class UIPanelManager : MonoBehaviour {
	string currentPanel;

	// Name of the panel last brought in (null before any).
	public string CurrentPanel { get { return currentPanel; } }

	public void BringIn(string panel) {
		Show(panel);
	}

	public void BringInImmediate(string panel) {
		Show(panel);
	}

	void Show(string panel) {
		currentPanel = panel;
		Engine.Print("panel " + panel);
	}
}
