/*
 * Plays fade transitions with a ScreenFade image placed on Data.Canvas under GameRoot, so the
 * image outlives scene loads. StartGame starts fully black and fades out over 2s after a 1s hold.
 * LoadUI and LoadScene block input and fade to black over 0.75s. They run the action at full
 * black, then begin a 1s fade-out at the 1s mark. At its end they re-enable input, save and remove
 * the image.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ScreenLoader : Singleton<ScreenLoader>
{
    // 过场动画

    /// <summary>
    /// 游戏启动 过场动画
    /// </summary>
    public static IEnumerator StartGame()
    {
        Image _image = Tools.InstPrefab("UIPanel/ScreenFade", Data.Canvas).GetComponent<Image>();
        AudioMgr.Inst.Play(AudioMgr.Inst.menu);
        _image.color = new Color(0f, 0f, 0f, 1f);
        yield return new WaitForSeconds(1f);
        _image.DOColor(new Color(0f, 0f, 0f, 0f), 2f).SetEase(Ease.Unset).OnComplete(() =>
        {
            Destroy(_image.gameObject);
        });
    }

    /// <summary>
    /// 读取面板 过场动画
    /// </summary>
    public static IEnumerator LoadUI(System.Action action)
    {
        Data.EventSystem.enabled = false;
        Image _image = Tools.InstPrefab("UIPanel/ScreenFade", Data.Canvas).GetComponent<Image>();
        // The action runs at 0.75s, before the fade-out starts at 1s, so the change happens behind
        // full black.
        _image.DOColor(new Color(0f, 0f, 0f, 1f), 0.75f).SetEase(Ease.InOutQuad).OnComplete(() => 
        {
            action();
        });
        yield return new WaitForSeconds(1f);
        _image.DOColor(new Color(0f, 0f, 0f, 0f), 1f).SetEase(Ease.InOutQuad).OnComplete(() => 
        {
            Data.EventSystem.enabled = true;
            SaveMgr.SaveData();
            Destroy(_image.gameObject);
        });
    }

    /// <summary>
    /// 读取场景 过场动画
    /// </summary>
    /// <param name="scene">场景编号</param>
    /// <param name="action">场景读取后执行的方法</param>
    public static IEnumerator LoadScene(int scene, System.Action action)
    {
        Data.EventSystem.enabled = false;
        Image _image = Tools.InstPrefab("UIPanel/ScreenFade", Data.Canvas).GetComponent<Image>();
        // Alpha is set to zero first here; LoadUI does not do this, so it starts from the prefab's
        // colour.
        _image.color = new Color(0f, 0f, 0f, 0f);
        _image.DOColor(new Color(0f, 0f, 0f, 1f), 0.75f).SetEase(Ease.InOutQuad).OnComplete(() => 
        {
            // A non-async LoadScene finishes on the next frame, so action runs before the new
            // scene's objects exist.
            SceneManager.LoadScene(scene);
            action();
        });
        yield return new WaitForSeconds(1f);
        _image.DOColor(new Color(0f, 0f, 0f, 0f), 1f).SetEase(Ease.InOutQuad).OnComplete(() => 
        {
            Data.EventSystem.enabled = true;
            SaveMgr.SaveData();
            Destroy(_image.gameObject);
        });
    }
}
