/*
 * Boots the game once and keeps it across scenes. A second copy destroys itself. The first copy is
 * kept with DontDestroyOnLoad, caps the frame rate, optionally adds SteamManager and runs
 * InitGame. InitGame reads the Canvas and EventSystem references and the config before loading the
 * bundle, save data and language. With lockLevel off, Space raises HighestLevel on the select
 * screen, and a coroutine logs every object whose name starts with "TMP".
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameRoot : Singleton<GameRoot>
{
    public static GameRoot Instance;

    public bool steam = true;

    public bool startAnim = true;

    public bool lockLevel = true;

    void Awake()
    {
        // A later copy is destroyed before it adds components or re-runs InitGame.
        if (Instance != null)
        {
            Destroy(this.gameObject);
            return;
        }

        Instance = this;

        // Preserving the root keeps its Canvas and EventSystem children alive, which Data.Canvas
        // and Data.EventSystem point to.
        DontDestroyOnLoad(this);

        Application.targetFrameRate = 60;

        if (steam == true)
        {
            this.gameObject.AddComponent<SteamManager>();
        }

        InitGame();
    }

    public void InitGame()
    {
        // Canvas and EventSystem must be direct children with exactly these names.
        Data.Canvas = transform.Find("Canvas");
        Data.EventSystem = transform.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>();

        Config.InitConfig();

        AssetBundleMgr.GetBundle();

        StartCoroutine(AssetBundleMgr.UpdateDLCState());

        FileWatcher.Inst.CreateFileWatcher();

        SaveMgr.LoadData();

        Tools.InitLanguage();

        Tools.LevelConversion();

        if (lockLevel == false)
        {
            StartCoroutine(SearchTmp());
        }

        if (startAnim == true)
        {
            StartCoroutine(ScreenLoader.StartGame());
        }
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (lockLevel == false && Data.SelectLevelUI != null)
            {
                // Each press raises HighestLevel by one, reruns LevelConversion and refreshes the
                // open select and details panels.
                Data.HighestLevel += 1;
                Tools.LevelConversion();
                SelectLevelUI.Inst.UpdateData();

                if (Data.LevelDetailsUI != null)
                {
                    LevelDetailUI.Inst.UpdateData();
                }
            }
        }
    }

    public IEnumerator SearchTmp()
    {
        while(true)
        {
            // FindObjectsOfTypeAll also returns inactive objects and assets; the scan repeats
            // every 0.25s for as long as this object lives.
            GameObject[] allObjects = Resources.FindObjectsOfTypeAll(typeof(GameObject)) as GameObject[];
            for (int i = 0; i < allObjects.Length; i++)
            {
                if (allObjects[i].name.Length >= 3 && allObjects[i].name.Substring(0, 3) == "TMP")
                {
                    Debug.LogError(allObjects[i].name);
                }
            }

            yield return new WaitForSeconds(0.25f);
        }
    }
}
