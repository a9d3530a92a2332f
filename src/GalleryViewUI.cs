using DG.Tweening;
using UnityEngine;

/// <summary>
/// The DLC gallery panel. MenuUI turns input off before it opens; its opening tween turns it on.
/// </summary>
public class GalleryViewUI : Singleton<GalleryViewUI>
{
    public Transform panel;

    public void DoOpen()
    {
        panel.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        panel.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutQuart).OnComplete(() => {
            Data.EventSystem.enabled = true;
        });
    }

    public void CloseOnClick()
    {
        Data.EventSystem.enabled = false;
        AudioMgr.Inst.InitUIAudio("UI_Close");
        panel.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.4f).SetEase(Ease.OutQuart).OnComplete(() => {
            Data.EventSystem.enabled = true;
            Destroy(gameObject);
        });
    }
}
