// Stand-in for the EZGUI library's UIStateToggleBtn: plain two-state toggle; prints the state the player would see.
using UnityStub;

public class UIStateToggleBtn : UIButtonBase {
	int stateNum;

	public int StateNum { get { return stateNum; } }

	// Prints `toggle <object>: <state>`.
	public void SetToggleState(int s) {
		stateNum = s;
		Engine.Print("toggle " + name + ": " + s);
	}

	// A tap steps to the other of its two states before the method is sent.
	protected override void Stepped() {
		SetToggleState(stateNum == 0 ? 1 : 0);
	}
}
