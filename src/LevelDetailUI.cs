using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A chapter's panel of its three levels. Index i in levelGroup is sub level i+1.
/// </summary>
public class LevelDetailUI : Singleton<LevelDetailUI>
{
    public List<Transform> levelGroup;

    private void OnEnable()
    {
        UpdateData();
    }

    public void UpdateData()
    {
        for (int i = 0; i < levelGroup.Count; i++)
        {
            bool unlocked = (Data.CurrentRootLevel - 1) * 3 + i + 1 <= Data.HighestLevel;
            levelGroup[i].Find("Unlocked").gameObject.SetActive(unlocked);
            levelGroup[i].Find("Locked").gameObject.SetActive(!unlocked);
        }
    }

    /// <summary>
    /// An unlocked level's click: loads the level scene behind the fade, where the select screen
    /// and this panel are hidden until LevelRoot.CloseOnClick shows them again.
    /// </summary>
    public void LevelOnClick(int subLevel)
    {
        Data.CurrentSubLevel = subLevel;
        AudioMgr.Inst.InitUIAudio("UI_Main");
        GameRoot.Inst.StartCoroutine(ScreenLoader.LoadScene(1, () => {
            Data.SelectLevelUI.gameObject.SetActive(false);
            gameObject.SetActive(false);
        }));
    }

    public void CloseOnClick()
    {
        AudioMgr.Inst.InitUIAudio("UI_Close");
        Destroy(gameObject);
    }
}
