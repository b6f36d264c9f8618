/*
 * Forwards Unity's OnGUI calls to the Reporter component on the same GameObject.
 */
using UnityEngine;

public class ReporterGUI : MonoBehaviour {

    Reporter reporter;

    void Awake()
    {
        // The component is looked up once in Awake and then reused on every OnGUI call.
        reporter = gameObject.GetComponent<Reporter>();
    }

    void OnGUI()
    {
        reporter.OnGUIDraw();
    }
}
