/*
 * Round-trips this component through JSON held in ObscuredPrefs. It saves the state, sets TestInt
 * to 15 and logs it, then overwrites the fields from the stored JSON and logs TestInt again for
 * comparison.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class TestCheat : MonoBehaviour
{
    public ObscuredInt TestInt = 10;

    private void Start()
    {
        ObscuredString json = JsonUtility.ToJson(this);
        ObscuredPrefs.SetString("test", json);

        TestInt = 15;
        Debug.Log(TestInt);

        ObscuredString gottenJson = ObscuredPrefs.GetString("test");
        JsonUtility.FromJsonOverwrite(gottenJson, this);
        Debug.Log(TestInt);
    }
}
