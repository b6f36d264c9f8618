using UnityEngine;

/// <summary>
/// Serializable so JsonUtility and the inspector can store a chat type with its text.
/// </summary>
[System.Serializable]
public class ParsedDialogue
{
    public Constant.ChatType Id;
    public string Text;
}
