using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On a panel's graphic: fades it in when the panel opens and out when it closes, alongside the
/// panel's scale tween.
/// </summary>
public class Alpha : MonoBehaviour
{
    public void OpenAnim()
    {
        Graphic graphic = GetComponent<Graphic>();
        Color color = graphic.color;
        graphic.color = new Color(color.r, color.g, color.b, 0f);
        graphic.DOColor(new Color(color.r, color.g, color.b, 1f), 0.4f).SetEase(Ease.OutQuart);
    }

    public void CloseAnim()
    {
        Graphic graphic = GetComponent<Graphic>();
        Color color = graphic.color;
        graphic.DOColor(new Color(color.r, color.g, color.b, 0f), 0.4f).SetEase(Ease.OutQuart);
    }
}
