/*
 * Sets a TextMeshPro text's size and line spacing according to Data.CurrentLanguage. In Start,
 * type is broadcast as a message name, so it must match Preview, Details or Dialogue. The call
 * reaches matching methods on this object and its children. A language not listed leaves tmp
 * unchanged.
 */
using UnityEngine;
using TMPro;

public class FontSpacing : MonoBehaviour
{
    public TMP_Text tmp;
    public string type;

    void Start() 
    {
        BroadcastMessage(type);
    }

    /// <summary>
    /// Size is 20 throughout; line spacing is 24 for English, Russian, German and Portuguese and 25
    /// for Japanese, Korean and both Chinese variants.
    /// </summary>
    public void Preview()
    {
        switch (Data.CurrentLanguage)
        {
            case "English":
                tmp.fontSize = 20f;
                tmp.lineSpacing = 24f;
                break;
            case "Russian":
                tmp.fontSize = 20f;
                tmp.lineSpacing = 24f;
                break;
            case "German":
                tmp.fontSize = 20f;
                tmp.lineSpacing = 24f;
                break;
            case "Portuguese":
                tmp.fontSize = 20f;
                tmp.lineSpacing = 24f;
                break;
            case "Japanese":
                tmp.fontSize = 20f;
                tmp.lineSpacing = 25f;
                break;
            case "Korean":
                tmp.fontSize = 20f;
                tmp.lineSpacing = 25f;
                break;
            case "Chinese-CHS":
                tmp.fontSize = 20f;
                tmp.lineSpacing = 25f;
                break;
            case "Chinese-CHT":
                tmp.fontSize = 20f;
                tmp.lineSpacing = 25f;
                break;
        }
    }

    /// <summary>
    /// English, Russian, German and Portuguese get size 21 with spacing 42; Japanese, Korean and
    /// both Chinese variants get size 20 with spacing 49.5.
    /// </summary>
    public void Details()
    {
        switch (Data.CurrentLanguage)
        {
            case "English":
                tmp.fontSize = 21;
                tmp.lineSpacing = 42f;
                break;
            case "Russian":
                tmp.fontSize = 21;
                tmp.lineSpacing = 42f;
                break;
            case "German":
                tmp.fontSize = 21;
                tmp.lineSpacing = 42f;
                break;
            case "Portuguese":
                tmp.fontSize = 21;
                tmp.lineSpacing = 42f;
                break;
            case "Japanese":
                tmp.fontSize = 20;
                tmp.lineSpacing = 49.5f;
                break;
            case "Korean":
                tmp.fontSize = 20;
                tmp.lineSpacing = 49.5f;
                break;
            case "Chinese-CHS":
                tmp.fontSize = 20;
                tmp.lineSpacing = 49.5f;
                break;
            case "Chinese-CHT":
                tmp.fontSize = 20;
                tmp.lineSpacing = 49.5f;
                break;
        }
    }

    /// <summary>
    /// Spacing is zero for every language; only the size differs, 21 for the first four and 20 for
    /// the rest.
    /// </summary>
    public void Dialogue()
    {
        switch (Data.CurrentLanguage)
        {
            case "English":
                tmp.fontSize = 21;
                tmp.lineSpacing = 0f;
                break;
            case "Russian":
                tmp.fontSize = 21;
                tmp.lineSpacing = 0f;
                break;
            case "German":
                tmp.fontSize = 21;
                tmp.lineSpacing = 0f;
                break;
            case "Portuguese":
                tmp.fontSize = 21;
                tmp.lineSpacing = 0f;
                break;
            case "Japanese":
                tmp.fontSize = 20;
                tmp.lineSpacing = 0f;
                break;
            case "Korean":
                tmp.fontSize = 20;
                tmp.lineSpacing = 0f;
                break;
            case "Chinese-CHS":
                tmp.fontSize = 20;
                tmp.lineSpacing = 0f;
                break;
            case "Chinese-CHT":
                tmp.fontSize = 20;
                tmp.lineSpacing = 0f;
                break;
        }
    }
}
