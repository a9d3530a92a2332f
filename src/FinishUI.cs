using UnityEngine;

/// <summary>
/// The panel after a chapter's first and second level. Once it is shown, input comes back on
/// (GameVictory turned it off), so that the level can be left.
/// </summary>
public class FinishUI : Singleton<FinishUI>
{
    private void Start()
    {
        Data.EventSystem.enabled = true;
    }
}
