using System.Collections;
using UnityEngine;

/// <summary>
/// The DLC is its bundle file: the DLC is there while the bundle is loaded.
/// </summary>
public class AssetBundleMgr : Singleton<AssetBundleMgr>
{
    /// <summary>
    /// Set by FileWatcher's thread when the bundle file changes; UpdateDLCState reloads it.
    /// </summary>
    public static volatile bool reload;

    public static void GetBundle()
    {
        Data.Bundle = AssetBundle.LoadFromFile(Data.BundlePath);
    }

    /// <summary>
    /// Runs for the whole game on GameRoot, each frame keeping Data.DLCStatus equal to "the bundle
    /// is loaded", and refreshes the open menu and DLC window when it changes.
    /// </summary>
    public static IEnumerator UpdateDLCState()
    {
        while (true)
        {
            if (reload)
            {
                reload = false;
                GetBundle();
            }

            if (Data.DLCStatus != (Data.Bundle != null))
            {
                Data.DLCStatus = Data.Bundle != null;

                if (Data.MenuUI != null)
                {
                    Data.MenuUI.GetComponent<MenuUI>().UpdateData();
                }

                if (Data.DLCWindow != null)
                {
                    Data.DLCWindow.GetComponent<DLCWindow>().DoSwitch();
                }
            }

            yield return null;
        }
    }
}
