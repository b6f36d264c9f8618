using System;
using System.Collections.Generic;

/// <summary>
/// Splits a dialogue text into its lines. Each line is "&lt;speaker&gt;: &lt;text&gt;", the speaker a
/// Constant.ChatType name (Npc, Player, Fairy); lines are separated by '\n'.
/// </summary>
public static class DialogueParser
{
    public static List<ParsedDialogue> ParseDialogue(string raw)
    {
        List<ParsedDialogue> dialogues = new List<ParsedDialogue>();
        foreach (string line in raw.Split('\n'))
        {
            if (line.Trim().Length == 0)
                continue;

            // Only the first colon ends the speaker; the text may hold more. A line without a known
            // speaker throws, as the other text keys do.
            int colon = line.IndexOf(':');
            ParsedDialogue dialogue = new ParsedDialogue();
            dialogue.Id = (Constant.ChatType)Enum.Parse(typeof(Constant.ChatType), line.Substring(0, colon).Trim());
            dialogue.Text = line.Substring(colon + 1).Trim();
            dialogues.Add(dialogue);
        }
        return dialogues;
    }
}
