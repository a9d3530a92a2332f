/*
 * Builds the level selection screen, a scrollable list of chapter letters. Each letter's locked
 * state, art and progress image come from Data.HighestRootLevel and HighestSubLevel. OnEnable
 * refreshes them and, when isUnlock is set, scrolls from the current position to that chapter's
 * Data.ScrollTarget. ScrollStartAnim does the same scroll from the top. Clicking a letter opens
 * the detail panel, and Close returns to the menu through ScreenLoader.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SelectLevelUI : Singleton<SelectLevelUI> {
    [System.NonSerialized] public bool isUnlock;
    public ScrollRect scrollRect;
    public List<Transform> letterGroup;
    public List<RawImage> progress = new List<RawImage>();
    public List<RawImage> roleHeads = new List<RawImage>();
    public List<RawImage> roleBanners = new List<RawImage>();

    private void OnEnable() {
        UpdateData();
        ScrollUnlockAnim();
    }

    public void UpdateData() {
        // The progress, roleHeads and roleBanners lists must be at least as long as letterGroup.
        // With HighestRootLevel 3, indices 0–2 are unlocked and 3 onward locked.
        for (int i = 0; i < letterGroup.Count; i++) {
            letterGroup[i].Find("Unlocked").gameObject.SetActive(i < Data.HighestRootLevel);
            letterGroup[i].Find("Locked").gameObject.SetActive(i >= Data.HighestRootLevel);
            roleHeads[i].texture = Tools.GetRoleTexture("Letter_Unlock", "Letter_Unlock_" + (i + 1), ".png");
            roleBanners[i].texture = Tools.GetRoleTexture("Letter_Lock", "Letter_Lock_" + (i + 1), ".png");
            // Every letter except the highest reached one shows progress_3. That one shows
            // progress_(HighestSubLevel − 1), so sub level 2 gives progress_1.
            if (i != Data.HighestRootLevel - 1) {
                progress[i].texture = Resources.Load("UI/SelectLevel/progress_3") as Texture;
            } else {
                progress[i].texture = Resources.Load("UI/SelectLevel/progress_" + (Data.HighestSubLevel - 1)) as Texture;
            }
        }
    }

    public void ScrollStartAnim() {
        // When HighestLevel exceeds 30 the view is not scrolled.
        if (Data.HighestLevel > 30) {
            return;
        }
        // In ScrollRect, a verticalNormalizedPosition of 1 is the top. A local value is tweened
        // over 1.5 s and pushed into the scroll on each update. The ScrollTarget index requires
        // HighestRootLevel ≥ 1.
        float _start = 1;
        float _end = Data.ScrollTarget[Data.HighestRootLevel - 1];
        DOTween.To(() => _start, x => _start = x, _end, 1.5f).SetEase(Ease.InOutQuart).OnUpdate(() => {
            scrollRect.verticalNormalizedPosition = _start;
        });
    }

    public void ScrollUnlockAnim() {
        if (Data.HighestLevel > 30 || !isUnlock) {
            return;
        }
        float _start = scrollRect.verticalNormalizedPosition;
        float _end = Data.ScrollTarget[Data.HighestRootLevel - 1];
        DOTween.To(() => _start, x => _start = x, _end, 1.5f).SetEase(Ease.InOutQuart).OnUpdate(() => {
            scrollRect.verticalNormalizedPosition = _start;
            // The flag is cleared on the first tween update, so the unlock scroll plays once per
            // setting.
            isUnlock = false;
        });
    }

    /// <summary>
    /// An unlocked chapter's letter: opens the panel of its three levels.
    /// </summary>
    public void LetterOnClick(int rootLevel) {
        // The chosen chapter is stored in Data before the detail panel is instantiated.
        Data.CurrentRootLevel = rootLevel;
        AudioMgr.Inst.InitUIAudio("UI_Main");
        Data.LevelDetailsUI = Tools.InstPrefab("UIPanel/LevelDetailUI", Data.Canvas).transform;
    }

    public void CloseOnClick() {
        AudioMgr.Inst.Play(AudioMgr.Inst.menu);
        AudioMgr.Inst.InitUIAudio("UI_Close");
        GameRoot.Inst.StartCoroutine(ScreenLoader.LoadUI(() => {
            Data.MenuUI = Tools.InstPrefab("UIPanel/MenuUI", Data.Canvas).transform;
            // This mirrors MenuUI's move to this screen: the new menu goes at childCount − 2, and
            // this panel is destroyed once it exists.
            Data.MenuUI.SetSiblingIndex(Data.Canvas.childCount - 2);
            Destroy(gameObject);
        }));
    }
}
