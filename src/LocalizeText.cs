using UnityEngine;
using TMPro;
using Assets.SimpleLocalization;

/// <summary>
/// A text whose key is shown in the current language each time InitLocalize is broadcast.
/// </summary>
public class LocalizeText : MonoBehaviour
{
    public string key;

    public void InitLocalize()
    {
        GetComponent<TMP_Text>().text = LocalizationManager.Localize(key);
    }
}
