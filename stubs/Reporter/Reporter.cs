// Stand-in for the Unity Logs Viewer's Reporter (global namespace), the in-game log console that ReporterGUI
// draws. There is no screen here, so it draws nothing; the host prints the game's log itself.
using UnityEngine;

public class Reporter : MonoBehaviour
{
	public void OnGUIDraw()
	{
	}
}
