/*
 * Shows and edits the settings kept in Data: screen mode, sound and music volume, language and
 * resolution. Awake loads the controls from Data and plays the open tween. Each change handler
 * writes the new value to Data, applies it through the audio source, LocalizationManager or
 * Screen, and calls SaveMgr.SaveData. Resolution and screen mode are also written through Config.
 * UpdateData runs again after changes to refresh sprites, label colours and localized text. Input
 * is turned back on only when the scale tween finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Assets.SimpleLocalization;
using TMPro;

public class OptionsUI : Singleton<OptionsUI> {
    [System.NonSerialized] public Image highlightLabel;
    public Image windowBtn;
    public Image fullScreenBtn;
    public RawImage fullScreenLabel;
    public RawImage windowLabel;
    public Slider soundSlider;
    public Slider musicSlider;
    public Transform panel;
    public GameObject closeBtn;
    public TMP_Dropdown dropLanguage;
    public TMP_Dropdown dropResolution;

    private void Awake() {
        UpdateData();
        DoOpen();
    }

    private void UpdateData() {
        // The active mode's button gets Screen_2 and a FDF7F0FF label, and the other gets Screen_1
        // and A48FBBFF. For example, with FullScreen true the full-screen button shows Screen_2.
        if (Data.FullScreen) {
            windowBtn.sprite = Resources.Load("UI/Options/Screen_1", typeof(Sprite)) as Sprite;
            windowLabel.color = Tools.HexToColor("A48FBBFF");
            fullScreenBtn.sprite = Resources.Load("UI/Options/Screen_2", typeof(Sprite)) as Sprite;
            fullScreenLabel.color = Tools.HexToColor("FDF7F0FF");
        } else {
            windowBtn.sprite = Resources.Load("UI/Options/Screen_2", typeof(Sprite)) as Sprite;
            windowLabel.color = Tools.HexToColor("FDF7F0FF");
            fullScreenBtn.sprite = Resources.Load("UI/Options/Screen_1", typeof(Sprite)) as Sprite;
            fullScreenLabel.color = Tools.HexToColor("A48FBBFF");
        }
        BroadcastMessage("InitLocalize");
        soundSlider.value = Data.SoundValue;
        musicSlider.value = Data.MusicValue;
        // Matching uses exact option text, so the stored strings must equal a dropdown label.
        // FindIndex yields −1 when none matches.
        dropLanguage.value = dropLanguage.options.FindIndex(option => option.text == Data.CurrentLanguage);
        dropResolution.value = dropResolution.options.FindIndex(option => option.text == Data.CurrentResolution);
    }

    public void MusicValueChange(Slider slider) {
        Data.MusicValue = slider.value;
        AudioMgr.Inst.musicSource.volume = slider.value;
        SaveMgr.SaveData();
    }

    public void SoundValueChange(Slider slider) {
        Data.SoundValue = slider.value;
        AudioMgr.Inst.voiceSource.volume = slider.value;
        SaveMgr.SaveData();
    }

    public void LanguageValueChange(TMP_Dropdown dropdown) {
        Data.CurrentLanguage = dropdown.options[dropdown.value].text;
        LocalizationManager.Language = Data.CurrentLanguage;
        UpdateData();
        // The menu underneath is relocalized too, because it stays alive behind this panel.
        Data.MenuUI.BroadcastMessage("InitLocalize");
        SaveMgr.SaveData();
    }

    public void ResolutionValueChange(TMP_Dropdown dropdown) {
        Data.CurrentResolution = dropdown.options[dropdown.value].text;
        // The label is split on the '×' sign, so "1920×1080" becomes SetResolution(1920, 1080,
        // FullScreen). A label without that sign or with non-numeric parts makes the parsing
        // throw.
        string[] res = Data.CurrentResolution.Split('×');
        Screen.SetResolution(int.Parse(res[0]), int.Parse(res[1]), Data.FullScreen);
        Config.SetConfig("Options", "Resolution", Data.CurrentResolution);
        UpdateData();
        SaveMgr.SaveData();
    }

    public void SwitchScreenMode(bool mode) {
        // mode true asks for full screen. Clicking the mode already active does nothing.
        if (Data.FullScreen == mode) {
            return;
        }
        // Toggling here is the same as assigning mode, since the early return guarantees they
        // differ.
        Data.FullScreen = !Data.FullScreen;
        Screen.fullScreen = Data.FullScreen;
        Config.SetConfig("Options", "FullScreen", Data.FullScreen == true ? "1" : "0");
        UpdateData();
        SaveMgr.SaveData();
    }

    public void ToggleValueChange(Toggle toggle) {
        // Only the toggle being switched on is handled. Its Item_Label turns white and is
        // remembered in highlightLabel.
        if (toggle.isOn) {
            highlightLabel = toggle.transform.Find("Item_Label").GetComponent<Image>();
            highlightLabel.color = Color.white;
        }
    }

    public void DoOpen() {
        // The panel grows from 0.8 to full scale over 0.4 s. Clicks stay blocked until OnComplete
        // re-enables the EventSystem.
        panel.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        panel.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutQuart).OnComplete(()=> {
            Data.EventSystem.enabled = true;
        });
        BroadcastMessage("OpenAnim");
    }

    public void DoClose() {
        // The panel shrinks back to 0.8 and destroys itself only after the tween completes,
        // re-enabling input just before.
        panel.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.4f).SetEase(Ease.OutQuart).OnComplete(() => {
            Data.EventSystem.enabled = true;
            Destroy(gameObject);
        });
        BroadcastMessage("CloseAnim");
    }

    public void CloseOnClick() {
        // Input is disabled so that nothing can be clicked during the close tween.
        Data.EventSystem.enabled = false;
        AudioMgr.Inst.InitUIAudio("UI_Options_Close");
        DoClose();
    }
}
