/*
 * Runs the main menu. On Start it stores its transform in Data, re-runs InitLocalize on its
 * children and picks the theme's Spine skeleton by DLC status: from Data.Bundle with "Anim_2" when
 * the DLC is on, otherwise from Resources with "Anim_1". Button handlers play audio and create
 * panels under Data.Canvas. Start moves to level selection through ScreenLoader and then destroys
 * the menu. Hover handling keeps at most one highlighted button in selectBtn, and fades the old
 * one back before lighting a new one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using Spine.Unity;
using Assets.SimpleLocalization;

public class MenuUI : Singleton<MenuUI> {
    private Transform selectBtn;
    public SkeletonGraphic theme;

    public void Start() {
        Data.MenuUI = transform;
        UpdateData();
    }

    public void UpdateData() {
        BroadcastMessage("InitLocalize");
        AnimState();
    }

    public void AnimState() {
        if (Data.DLCStatus) {
            theme.skeletonDataAsset = Data.Bundle.LoadAsset("Theme_SkeletonData") as SkeletonDataAsset;
        } else {
            theme.skeletonDataAsset = Resources.Load("Animation/BG/Theme/Theme_SkeletonData") as SkeletonDataAsset;
        }
        // Passing true rebuilds the skeleton from the asset just assigned, and the slots are then
        // reset to setup pose before the looping animation starts on track 0.
        theme.Initialize(true);
        theme.Skeleton.SetSlotsToSetupPose();
        string anim = Data.DLCStatus ? "Anim_2" : "Anim_1";
        theme.AnimationState.SetAnimation(0, anim, true);
    }

    public void StartOnClick(Image clickRange) {
        AudioMgr.Inst.Play(AudioMgr.Inst.selectLevel);
        AudioMgr.Inst.InitUIAudio("UI_Main");
        GameRoot.Inst.StartCoroutine(ScreenLoader.LoadUI(() => {
            Data.SelectLevelUI = Tools.InstPrefab("UIPanel/SelectLevelUI", Data.Canvas).transform;
            // Placing the panel at childCount − 2 keeps the canvas's current last child drawn
            // above it.
            Data.SelectLevelUI.SetSiblingIndex(Data.Canvas.childCount - 2);
            Data.SelectLevelUI.GetComponent<SelectLevelUI>().ScrollStartAnim();
            // The menu is destroyed only inside the loader callback, after the selection panel
            // exists.
            Destroy(gameObject);
        }));
    }

    public void OptionOnClick() {
        // Input stays off until the options panel finishes its open tween, which turns the
        // EventSystem back on.
        Data.EventSystem.enabled = false;
        AudioMgr.Inst.InitUIAudio("UI_Options_Open");
        Tools.InstPrefab("UIPanel/OptionsUI", Data.Canvas);
    }

    public void GalleryOnClick() {
        if (!Data.DLCStatus) {
            Data.DLCWindow = Tools.InstPrefab("UIPanel/DLCWinow", Data.Canvas).transform;
        } else {
            Data.EventSystem.enabled = false;
            AudioMgr.Inst.InitUIAudio("UI_Fall");
            Data.GalleryViewUI = Tools.InstPrefab("UIPanel/GalleryViewUI", Data.Canvas).transform;
            Data.GalleryViewUI.GetComponent<GalleryViewUI>().DoOpen();
        }
    }

    public void ExitOnClick() {
        Application.Quit();
    }

    public void OnEnter(Transform trans) {
        // Hovers are ignored while input is disabled, and re-entering the already selected button
        // does not replay the sound or tweens.
        if (!Data.EventSystem.IsActive() || trans == selectBtn) {
            return;
        }
        OnExit();
        selectBtn = trans;
        AudioMgr.Inst.InitUIAudio("UI_Switch", Random.Range(0.85f, 1.15f));
        trans.Find("Image").GetComponent<RawImage>().DOColor(Tools.HexToColor("FFFFFFFF"), 0.5f);
        trans.Find("Flower").GetComponent<RawImage>().DOColor(Tools.HexToColor("FFFFFFFF"), 0.5f).SetEase(Ease.Linear);
        trans.Find("Image").GetComponent<RawImage>().transform.DOLocalMoveX(-40, 0.5f).SetEase(Ease.OutQuint);
    }

    public void OnExit() {
        if (selectBtn == null) {
            return;
        }
        // Fades the old button back to its idle look: image alpha 0x66 (about 40%), flower fully
        // transparent, image slid back from x −40 to 0.
        selectBtn.Find("Image").GetComponent<RawImage>().DOColor(Tools.HexToColor("FFFFFF66"), 0.5f);
        selectBtn.Find("Flower").GetComponent<RawImage>().DOColor(Tools.HexToColor("FFFFFF00"), 0.5f).SetEase(Ease.OutCubic);
        selectBtn.Find("Image").GetComponent<RawImage>().transform.DOLocalMoveX(0, 0.5f).SetEase(Ease.OutQuint);
    }
}
