// Stand-in for the EZGUI library's UIButton, its input delegate and POINTER_INFO: plain; a tap reaches the delegates, then the method the scene wired.
using System.Collections.Generic;
using UnityEngine;
using UnityStub;

public delegate void EZInputDelegate(ref POINTER_INFO ptr);

public struct POINTER_INFO {
	public enum INPUT_EVENT { NO_CHANGE, PRESS, RELEASE, TAP, MOVE, DRAG }

	public INPUT_EVENT evt;
}

// What UIButton and UIStateToggleBtn share: the player's `tap` finds this on a button.
public abstract class UIButtonBase : MonoBehaviour {
	// The object and method a tap sends to (the scene wires them).
	public GameObject target;
	public string method;

	List<EZInputDelegate> inputDelegates = new List<EZInputDelegate>();

	public void AddInputDelegate(EZInputDelegate del) {
		inputDelegates.Add(del);
	}

	// A tap: each delegate gets a TAP, then the wired method is sent. Nothing happens while
	// UIManager.instance.blockInput is set, or to a button that is not shown (inactive).
	public void Tap() {
		if (!gameObject.active) {
			Engine.Print("tap " + name + ": not shown");
			return;
		}
		if (UIManager.instance.blockInput) {
			Engine.Print("tap " + name + ": input blocked");
			return;
		}
		Stepped();
		foreach (EZInputDelegate del in inputDelegates.ToArray()) {
			POINTER_INFO ptr = new POINTER_INFO();
			ptr.evt = POINTER_INFO.INPUT_EVENT.TAP;
			del(ref ptr);
		}
		if (target != null && !string.IsNullOrEmpty(method))
			target.SendMessage(method);
	}

	// What a tap changes on the control itself before anything is told.
	protected virtual void Stepped() {
	}
}

public class UIButton : UIButtonBase {
}
