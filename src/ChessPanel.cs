/*
 * Runs one puzzle board. Awake collects the child Block components and their "Sign" images, orders
 * the blocks by animSequence and starts a staggered scale-in. VictoryCheck casts rays from each
 * block in its four local directions and compares the valve flags of facing sides. Only a full
 * match reaches GameVictory, which advances progress, grants achievements and starts LineAnim.
 * LineAnim tints the board and then spawns either the finish panel or the dialogue. AutoFinish
 * animates swaps toward each block's CorrectPos and then calls VictoryCheck.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ChessPanel : Singleton<ChessPanel>
{
    [System.NonSerialized] public Block firstBlock;
    /// <summary>
    /// After the sort in Awake, index order is animation order. lineGroup keeps the original
    /// hierarchy order, so the two lists do not line up by index.
    /// </summary>
    [System.NonSerialized] public List<Block> blockGroup = new List<Block>();
    List<Image> lineGroup = new List<Image>();

    void Awake()
    {
        blockGroup = GetComponentsInChildren<Block>().ToList();

        for (int i = 0; i < blockGroup.Count; i++)
        {
            // Each Block needs a direct child named "Sign" with an Image; Find returns null
            // otherwise, and the GetComponent call then throws.
            lineGroup.Add(blockGroup[i].transform.Find("Sign").GetComponent<Image>());
        }

        // DoOpen depends on this order: the last element, the one with the largest animSequence,
        // is the one passed isLastOne.
        blockGroup.Sort((a, b) => a.animSequence.CompareTo(b.animSequence));

        StartCoroutine(DoOpen());
    }

    /// <summary>
    /// Returns at the first mismatch, so GameVictory runs only when every block passes all four
    /// sides. The valve indices are 0 up, 1 down, 2 left and 3 right. If a ray hits within 70
    /// units, the neighbour's facing valve must equal this block's valve. If nothing is hit, this
    /// block's valve on that side must be false. Any collider hit must carry a Block, because it is
    /// passed on as nearby.
    /// </summary>
    public void VictoryCheck()
    {
        for (int i = 0; i < blockGroup.Count; i++)
        {
            // TransformDirection turns the direction into the block's own frame, so each valve
            // index stays tied to that side of the block.
            RaycastHit2D upHit = Physics2D.Raycast(blockGroup[i].transform.position, blockGroup[i].transform.TransformDirection(Vector2.up), 70f);
            if (upHit.collider != null)
            {
                if (ValveCheck(blockGroup[i], upHit.transform.GetComponent<Block>(), "up") == false) return;
            } 
            else
            {
                if (blockGroup[i].valve[0] == true) return;
            }

            RaycastHit2D downHit = Physics2D.Raycast(blockGroup[i].transform.position, blockGroup[i].transform.TransformDirection(Vector2.down), 70f);
            if (downHit.collider != null)
            {
                if (ValveCheck(blockGroup[i], downHit.transform.GetComponent<Block>(), "down") == false) return;
            } 
            else
            {
                if (blockGroup[i].valve[1] == true) return;
            }

            RaycastHit2D leftHit = Physics2D.Raycast(blockGroup[i].transform.position, blockGroup[i].transform.TransformDirection(Vector2.left), 70f);
            if (leftHit.collider != null)
            {
                if (ValveCheck(blockGroup[i], leftHit.transform.GetComponent<Block>(), "left") == false) return;
            } 
            else
            {
                if (blockGroup[i].valve[2] == true) return;
            }

            RaycastHit2D rightHit = Physics2D.Raycast(blockGroup[i].transform.position, blockGroup[i].transform.TransformDirection(Vector2.right), 70f);
            if (rightHit.collider != null)
            {
                if (ValveCheck(blockGroup[i], rightHit.transform.GetComponent<Block>(), "right") == false) return;
            } 
            else
            {
                if (blockGroup[i].valve[3] == true) return;
            }
        }

        GameVictory();
    }

    /// <summary>
    /// Pairs this block's side with the neighbour's opposite side: up with down, left with right.
    /// Both open or both closed count as a match. For example, self.valve[0] true and
    /// nearby.valve[1] true returns true. An unrecognised dir falls through to false.
    /// </summary>
    public bool ValveCheck(Block self, Block nearby, string dir)
    {
        switch (dir)
        {
            case "up":
                if (self.valve[0] == nearby.valve[1]) return true;
                break;
            case "down":
                if (self.valve[1] == nearby.valve[0]) return true;
                break;
            case "left":
                if (self.valve[2] == nearby.valve[3]) return true;
                break;
            case "right":
                if (self.valve[3] == nearby.valve[2]) return true;
                break;
        }

        return false;
    }

    /// <summary>
    /// The overall level number is (root-1)*3+sub, so root 2 with sub 3 gives 6. Progress advances
    /// only when the cleared level equals HighestLevel and HighestLevel is at most 30. After the
    /// increment, Tools.LevelConversion runs, and a HighestSubLevel of 1 then sets isUnlock on the
    /// select screen.
    /// </summary>
    public void GameVictory()
    {
        Data.EventSystem.enabled = false;

        if (((Data.CurrentRootLevel - 1) * 3 + Data.CurrentSubLevel) == Data.HighestLevel && Data.HighestLevel <= 30)
        {
            Data.HighestLevel += 1;
            Tools.LevelConversion();

            if (Data.HighestSubLevel == 1)
            {
                Data.SelectLevelUI.GetComponent<SelectLevelUI>().isUnlock = true;
            }
        }

        // Only when steam is on: clearing sub level 3 grants an achievement named by the root
        // level number, and overall level 30 grants "NORMAL-ENDING".
        if (GameRoot.Inst.steam == true)
        {
            if (Data.CurrentSubLevel == 3)
            {
                Achievement.Inst.GetAchieve(Data.CurrentRootLevel.ToString());
            }

            if (((Data.CurrentRootLevel - 1) * 3 + Data.CurrentSubLevel) == 30)
            {
                Achievement.Inst.GetAchieve("NORMAL-ENDING");
            }
        }

        StartCoroutine(LineAnim());
    }

    /// <summary>
    /// The timing runs as follows. After 0.25s the Sign images tween over 0.75s. After that wait,
    /// the surfaces start a 1.3s tween, while the effect, sound and next panel appear without
    /// waiting for it. Sub levels below 3 get the Finish panel; sub level 3 gets the dialogue and
    /// its mask.
    /// </summary>
    public IEnumerator LineAnim()
    {
        yield return new WaitForSeconds(0.25f);

        for (int i = 0; i < lineGroup.Count; i++)
        {
            lineGroup[i].DOColor(Tools.HexToColor("FFFFFF00"), 0.75f).SetEase(Ease.InOutQuad);
        }

        yield return new WaitForSeconds(0.75f);

        for (int i = 0; i < blockGroup.Count; i++)
        {
            blockGroup[i].transform.Find("Surface").GetComponent<Image>().DOColor(Tools.HexToColor("F2E5FFFF"), 1.3f).SetEase(Ease.InOutQuad);
        }

        GameObject _effect = Instantiate(LevelRoot.Inst.victoryEffect);
        _effect.transform.SetParent(Data.LevelCanvas, false);

        AudioMgr.Inst.InitUIAudio("Victory", 1.0f);

        if (Data.CurrentSubLevel < 3)
        {
            Tools.InstPrefab("UIPanel/Finish", Data.LevelCanvas);
        }
        else if (Data.CurrentSubLevel == 3)
        {
            GameObject dialogueUI = Tools.InstPrefab("UIPanel/Dialogue", Data.LevelCanvas);
            GameObject dialogueMask = Tools.InstPrefab("UIPanel/DialogueMask", Data.LevelCanvas);

            // Inserting at roleSpine's sibling index pushes roleSpine one slot later, so, when
            // both share a parent, the mask draws just beneath it.
            dialogueMask.transform.SetSiblingIndex(LevelRoot.Inst.roleSpine.transform.GetSiblingIndex());

            dialogueUI.GetComponent<DialogueUI>().DialogueMask = dialogueMask;
        }
    }

    /// <summary>
    /// For each block away from CorrectPos, finds the other block sitting on that spot and swaps
    /// their local positions over 0.2s. Both are moved to the top sibling slots so the moving pair
    /// draws above the rest. Both move targets are read before either tween advances, so the swap
    /// uses the original positions. Each swap waits 0.2s, and VictoryCheck runs after the last one.
    /// </summary>
    public IEnumerator AutoFinish()
    {
        for (int i = 0; i < blockGroup.Count; i++)
        {
            if (blockGroup[i].transform.position != blockGroup[i].CorrectPos)
            {
                for (int j = 0; j < blockGroup.Count; j++)
                {
                    if (blockGroup[j].transform.localPosition == blockGroup[i].CorrectPos && blockGroup[j] != blockGroup[i])
                    {
                        blockGroup[i].transform.SetSiblingIndex(blockGroup.Count - 1);
                        blockGroup[j].transform.SetSiblingIndex(blockGroup.Count - 2);
                        blockGroup[i].transform.DOLocalMove(blockGroup[j].transform.localPosition, 0.2f);
                        blockGroup[j].transform.DOLocalMove(blockGroup[i].transform.localPosition, 0.2f);
                        yield return new WaitForSeconds(0.2f);
                    }
                }
            }
        }

        VictoryCheck();
    }

    /// <summary>
    /// Colliders are disabled and scale is set to zero, so a hidden block cannot be hit. After 0.8s
    /// every block starts its own PlayBlockAnim at the same moment, and the per-block delay
    /// provides the stagger.
    /// </summary>
    public IEnumerator DoOpen()
    {
        for (int i = 0; i < blockGroup.Count; i++)
        {
            blockGroup[i].GetComponent<Collider2D>().enabled = false;
            blockGroup[i].transform.localScale = new Vector3(0f, 0f, 0f);
        }

        yield return new WaitForSeconds(0.8f);

        for (int i = 0; i < blockGroup.Count; i++)
        {
            if (i == blockGroup.Count - 1)
            {
                StartCoroutine(PlayBlockAnim(blockGroup[i], true));
            }
            else
            {
                StartCoroutine(PlayBlockAnim(blockGroup[i]));
            }
        }
    }

    /// <summary>
    /// The delay is animSequence/10 seconds, so animSequence 5 starts at 0.5s. The collider comes
    /// back only when that block's own 0.3s scale-up completes.
    /// </summary>
    public IEnumerator PlayBlockAnim(Block block, bool isLastOne = false)
    {
        yield return new WaitForSeconds(block.animSequence / 10f);
        block.transform.DOScale(Vector2.one, 0.3f).SetEase(Ease.OutCubic).OnComplete(() =>
        {
            block.GetComponent<Collider2D>().enabled = true;
        });
    }
}
