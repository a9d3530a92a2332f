/*
 * Hides the puzzle board by deactivating ChessPanel's object when VictoryEvent is invoked.
 */
using UnityEngine;

public class EffectEvent : Singleton<EffectEvent>
{
    public void VictoryEvent()
    {
        ChessPanel.Inst.gameObject.SetActive(false);
    }
}
