// Stand-in for the EZGUI library's UIManager: plain, holds the input block flag; no scene object needed.
public class UIManager {
	public static UIManager instance = new UIManager();

	// While true, a tap on a button or toggle does nothing.
	public bool blockInput;
}
