// Stand-in for the Unity Logs Viewer's Reporter (global namespace), the in-game log console that ReporterGUI
// draws in the OnGUI pass. It stays a plain stand-in (the log viewer itself would outgrow its one caller): there
// is no screen here, so it draws nothing, logs once that the console is shown, and the host prints the game's log.
using UnityEngine;

public class Reporter : MonoBehaviour
{
	bool _shown;

	public void OnGUIDraw()
	{
		if (_shown)
			return;
		_shown = true;
		Debug.Log("[Reporter] log console shown");
	}
}
