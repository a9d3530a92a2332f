using UnityEngine;

/// <summary>
/// The dialogue panel shown after a chapter's third level, with its mask at the character's depth.
/// Once it is shown, input comes back on, as on the Finish panel.
/// </summary>
public class DialogueUI : Singleton<DialogueUI>
{
    public GameObject DialogueMask;

    private void Start()
    {
        Data.EventSystem.enabled = true;
    }
}
