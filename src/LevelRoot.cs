/*
 * Sets up a level scene. It stores its transform and Canvas in Data, spawns the level prefab and
 * loads the character's idle Spine data. DLC status decides the source: the asset bundle with
 * Anim_2, or Resources with Anim_1. AutoCompleteBtn blocks input and runs ChessPanel.AutoFinish.
 * CloseOnClick returns to scene 0 and restores the menu panels.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Spine.Unity;

public class LevelRoot : Singleton<LevelRoot>
{
    public GameObject victoryEffect;

    public SkeletonGraphic roleSpine;

    public void Awake()
    {
        Data.LevelRoot = transform;
        Data.LevelCanvas = transform.Find("Canvas");
        // The number is (root-1)*3+sub, so root 3 with sub 2 loads "Level/Level_8".
        Tools.InstPrefab("Level/Level_" + ((Data.CurrentRootLevel - 1) * 3 + Data.CurrentSubLevel), Data.LevelCanvas);
        AnimState();
    }

    public void AnimState()
    {
        string spineName = "Spine_Idle_" + Data.CurrentRootLevel + "_SkeletonData";

        if (Data.DLCStatus == true)
        {
            roleSpine.skeletonDataAsset = Data.Bundle.LoadAsset(spineName) as SkeletonDataAsset;
        }
        else
        {
            roleSpine.skeletonDataAsset = Resources.Load("Animation/Idle/Idle_" + Data.CurrentRootLevel + "/" + spineName) as SkeletonDataAsset;
        }

        // Re-initializes so the newly assigned asset takes effect, then resets the slots and loops
        // the chosen animation on track 0.
        roleSpine.Initialize(true);
        roleSpine.Skeleton.SetSlotsToSetupPose();
        string animName = Data.DLCStatus == true ? "Anim_2" : "Anim_1";
        roleSpine.AnimationState.SetAnimation(0, animName, true);
    }

    public void AutoCompleteBtn()
    {
        Data.EventSystem.enabled = false;
        // The coroutine runs on GameRoot, which persists, rather than on this scene object.
        GameRoot.Inst.StartCoroutine(ChessPanel.Inst.AutoFinish());
    }

    public void CloseOnClick()
    {
        AudioMgr.Inst.Play(AudioMgr.Inst.selectLevel);
        AudioMgr.Inst.InitUIAudio("UI_Close", 1f);
        GameRoot.Inst.StartCoroutine(ScreenLoader.LoadScene(0, () =>
        {
            // After sub level 3 the details panel is destroyed; otherwise it is shown again. The
            // select panel is shown in both cases.
            if (Data.CurrentSubLevel == 3)
            {
                Destroy(Data.LevelDetailsUI.gameObject);
            } 
            else 
            {
                Data.LevelDetailsUI.gameObject.SetActive(true);
            }
            Data.SelectLevelUI.gameObject.SetActive(true);
        }));
    }
}
