/*
 * Shows a popup whose sprite and sound follow Data.DLCStatus. Awake loads the art and scales the
 * panel up from 0.85. DoSwitch reloads the art and replays the scale and child Alpha fades when
 * the status changes. ClosePanel clears Data.DLCWindow, then shrinks the panel and destroys the
 * object.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// DLC status popup. isTweening blocks a new open, switch or close while a scale tween is still
/// running.
/// </summary>
public class DLCWindow : Singleton<DLCWindow>
{
    public Transform panel;
    private bool isTweening = false;

    private void Awake()
    {
        UpdateData();
        DoOpen();
    }

    void UpdateData()
    {
        // Resets the scale to 0.85 so each open or switch tweens from the same size.
        panel.localScale = new Vector3(0.85f, 0.85f, 0.85f);
        string _DLCTag = Data.DLCStatus == true ? "DLC_Unlock" : "DLC_NO";
        // The same tag names both the sprite under UI/Common and the sound, for example
        // "UI_DLC_Unlock".
        panel.GetComponent<Image>().sprite = Resources.Load("UI/Common/" + _DLCTag, typeof(Sprite)) as Sprite;
        AudioMgr.Inst.InitUIAudio("UI_" + _DLCTag, 1f);
    }

    public void DoOpen()
    {
        if (isTweening == true) return;
        isTweening = true;
        panel.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutQuart).OnComplete(() => 
        {
            isTweening = false;
        });
        // Calls OpenAnim on every component of this object and its children that defines it.
        this.BroadcastMessage("OpenAnim");
    }

    public void DoClose()
    {
        // DoClose does not check isTweening itself. ClosePanel sets the flag before calling it,
        // and it is never cleared because the object is destroyed.
        panel.DOScale(new Vector3(0.85f, 0.85f, 0.85f), 0.5f).SetEase(Ease.OutQuart).OnComplete(() => 
        {
            Destroy(this.gameObject);
        });
        this.BroadcastMessage("CloseAnim");
    }

    public void DoSwitch()
    {
        if (isTweening == true) return;
        isTweening = true;
        UpdateData();
        panel.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutQuart).OnComplete(() => 
        {
            isTweening = false;
        });
        Alpha[] obj = transform.GetComponentsInChildren<Alpha>();

        for (int i = 0; i < obj.Length; i++)
        {
            // The child named BlackBG is skipped, so the background does not replay its fade on a
            // switch.
            if (obj[i].name != "BlackBG")
            {
                obj[i].OpenAnim();
            } 
        }
    }

    public void ClosePanel(Button btn)
    {
        if (isTweening == true) return;
        isTweening = true;
        AudioMgr.Inst.InitUIAudio("UI_Close", 1f);
        Data.DLCWindow = null;
        DoClose();
    }
}
