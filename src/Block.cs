using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// One tile of the board. Its click is the player's move: the first tile clicked is held, the
/// next one swaps places with it.
/// </summary>
public class Block : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// Open connectors: up, down, left, right.
    /// </summary>
    public bool[] valve = new bool[4];

    /// <summary>
    /// The grow-in order; DoOpen waits animSequence/10 seconds for this tile.
    /// </summary>
    public int animSequence;

    /// <summary>
    /// The tile's local position on the solved board.
    /// </summary>
    public Vector3 CorrectPos;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (ChessPanel.Inst.firstBlock == null)
        {
            ChessPanel.Inst.firstBlock = this;
            return;
        }

        Block other = ChessPanel.Inst.firstBlock;
        ChessPanel.Inst.firstBlock = null;
        StartCoroutine(Swap(other));
    }

    /// <summary>
    /// Swaps as AutoFinish does: both tiles drawn on top, 0.2s, then the win check.
    /// </summary>
    private IEnumerator Swap(Block other)
    {
        int count = ChessPanel.Inst.blockGroup.Count;
        transform.SetSiblingIndex(count - 1);
        other.transform.SetSiblingIndex(count - 2);
        transform.DOLocalMove(other.transform.localPosition, 0.2f);
        other.transform.DOLocalMove(transform.localPosition, 0.2f);
        yield return new WaitForSeconds(0.2f);
        ChessPanel.Inst.VictoryCheck();
    }
}
