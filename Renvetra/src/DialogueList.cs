using System;
using System.Collections.Generic;
using Renvetra.Localize;

/// <summary>
/// A scripted conversation. Its texts are the localised DIALOGUE_MAIN_&lt;id&gt; (the lines, for
/// DialogueParser) and DIALOGUE_TAP_&lt;id&gt; (the customer's tap line, or a monster's process
/// summary), read in the current language.
/// </summary>
public class Dialogue
{
    public int Id;

    public string Chat
    {
        get { return Localize.Get(LocalizeKeyOf("DIALOGUE_MAIN_")); }
    }

    public string TapChat
    {
        get { return Localize.Get(LocalizeKeyOf("DIALOGUE_TAP_")); }
    }

    LocalizeKey LocalizeKeyOf(string prefix)
    {
        return (LocalizeKey)Enum.Parse(typeof(LocalizeKey), prefix + Id);
    }
}

/// <summary>
/// Dialogues keyed by id: ids 0-15 are the main orders' (DialogId..FinalEndDialogId), 16 up the
/// monsters' (ProcessDialogueId). Every id from 0 that has a DIALOGUE_MAIN_ key is listed.
/// </summary>
public class DialogueList
{
    public Dictionary<int, Dialogue> Dialogues;

    public DialogueList()
    {
        Dialogues = new Dictionary<int, Dialogue>();
        for (int id = 0; Enum.IsDefined(typeof(LocalizeKey), "DIALOGUE_MAIN_" + id); id++)
        {
            Dialogues.Add(id, new Dialogue { Id = id });
        }
    }
}
