using UnityEngine;

/// <summary>
/// The dialogue panel shown after a chapter's third level, with its mask at the character's depth.
/// </summary>
public class DialogueUI : Singleton<DialogueUI>
{
    public GameObject DialogueMask;
}
