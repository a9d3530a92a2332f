// The host's part, in place of the Unity player: registers scene 0, scene 1, the prefabs and the
// blank placeholder assets with the stand-in engine, loads scene 0, then runs frames and reads
// input lines (README.md). The level boards are placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Player
{
    /// <summary>
    /// Option texts for the Language dropdown; Options builds it with index 0 selected.
    /// </summary>
    static readonly string[] languages = { "English", "Russian", "German", "Portuguese", "Japanese", "Korean", "Chinese-CHS", "Chinese-CHT" };
    /// <summary>
    /// Option texts for the Resolution dropdown; Options builds it with index 4 selected, the last
    /// entry.
    /// </summary>
    static readonly string[] resolutions = { "1024×576", "1280×720", "1366×768", "1600×900", "1920×1080" };

    public static void Main(string[] args)
    {
        // The lock stays on unless one argument is exactly --no-lock. The loop then hands each
        // input line to Run until a quit line sets Engine.quit or input ends, when ReadLine
        // returns null.
        Boot(!args.Contains("--no-lock"));
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) Run(line);
    }

    // --no-lock turns the scene's lockLevel off, for the Space unlock that GameRoot offers.
    public static void Boot(bool lockLevel)
    {
        Engine.Reset();
        // Unity's setting that keeps a 2D query that starts inside a collider from reporting that
        // collider.
        Physics2D.queriesStartInColliders = false;
        // Scene 0 is wrapped in a lambda to carry lockLevel. Scene1 needs no argument, so it is
        // registered as a method group.
        Engine.scenes[0] = () => Scene0(lockLevel);
        Engine.scenes[1] = Scene1;
        // Prefab stores each builder under its full path, while the prefab itself takes the last
        // path segment as its name, e.g. "UIPanel/MenuUI" gives "MenuUI".
        Prefab("UIPanel/MenuUI", Menu);
        Prefab("UIPanel/SelectLevelUI", SelectLevel);
        Prefab("UIPanel/LevelDetailUI", LevelDetail);
        Prefab("UIPanel/OptionsUI", Options);
        Prefab("UIPanel/DLCWinow", DLCWindow);
        Prefab("UIPanel/GalleryViewUI", Gallery);
        // Black with alpha 0, so the fade starts fully transparent.
        Prefab("UIPanel/ScreenFade", () => Add<Image>("ScreenFade", null, new Color(0, 0, 0, 0)).gameObject);
        Prefab("UIPanel/Finish", () => Add<Image>("Finish", null).gameObject.AddComponent<FinishUI>().gameObject);
        Prefab("UIPanel/Dialogue", Dialogue);
        // Black at alpha 0.5, which tree prints as #00000080.
        Prefab("UIPanel/DialogueMask", () => Add<Image>("DialogueMask", null, new Color(0, 0, 0, 0.5f)).gameObject);
        for (int level = 1; level <= 30; level++)
        {
            // A for loop's variable is shared by every iteration. Without this copy, all thirty
            // closures would read it after the loop and build level 31.
            int n = level;
            Prefab("Level/Level_" + n, () => Board(n));
        }
        Assets<Sprite>(Engine.assets, "UI/Common/DLC_Unlock", "UI/Common/DLC_NO", "UI/Options/Screen_1", "UI/Options/Screen_2");
        Assets<Texture>(Engine.assets, "UI/SelectLevel/progress_0", "UI/SelectLevel/progress_1", "UI/SelectLevel/progress_2", "UI/SelectLevel/progress_3");
        // The "Audio/UI/" prefix matches the path AudioMgr.InitUIAudio loads, so a UI sound name
        // such as "UI_Close" resolves to an entry here.
        Assets<AudioClip>(Engine.assets, new[] { "UI_DLC_Unlock", "UI_DLC_NO", "UI_Close", "UI_Main", "UI_Options_Open", "UI_Options_Close", "UI_Fall", "UI_Switch", "Victory" }
            .Select(n => "Audio/UI/" + n).ToArray());
        // The theme skeleton is registered once under its Resources path and once by name in the
        // bundle registry. Both get the name "Theme_SkeletonData" and differ only in their
        // animation, Anim_1 versus Anim_2.
        Skeleton(Engine.assets, "Animation/BG/Theme/Theme_SkeletonData", "Anim_1");
        Skeleton(Engine.bundleAssets, "Theme_SkeletonData", "Anim_2");
        for (int i = 1; i <= 10; i++)
        {
            // Resources keys carry no extension, the form Tools.GetRoleTexture builds with
            // Resources.Load. Bundle keys carry ".png", the form it builds with
            // Bundle.LoadAsset(name + extension).
            Assets<Texture>(Engine.assets, "UI/SelectLevel/Letter_Unlock/Letter_Unlock_" + i, "UI/SelectLevel/Letter_Lock/Letter_Lock_" + i);
            Assets<Texture>(Engine.bundleAssets, "Letter_Unlock_" + i + ".png", "Letter_Lock_" + i + ".png");
            Skeleton(Engine.assets, $"Animation/Idle/Idle_{i}/Spine_Idle_{i}_SkeletonData", "Anim_1");
            Skeleton(Engine.bundleAssets, $"Spine_Idle_{i}_SkeletonData", "Anim_2");
        }
        // Scene 0 is loaded only after both scene builders and every asset above are registered.
        SceneManager.LoadScene(0);
    }

    static GameObject Scene0(bool lockLevel)
    {
        GameObject root = new GameObject("GameRoot");
        // The lock flag from Boot goes to GameRoot before anything else is added to the root.
        root.AddComponent<GameRoot>().lockLevel = lockLevel;
        AudioMgr audio = root.AddComponent<AudioMgr>();
        // Two separate sources: AudioMgr.Play switches music on musicSource, and InitUIAudio plays
        // one-shot UI sounds on voiceSource.
        audio.musicSource = root.AddComponent<AudioSource>();
        audio.voiceSource = root.AddComponent<AudioSource>();
        audio.menu = new AudioClip { name = "BGM_Menu" };
        audio.selectLevel = new AudioClip { name = "BGM_SelectLevel" };
        Menu().transform.SetParent(Obj("Canvas", root.transform), false);
        // Pointer refuses every action while no active EventSystem exists, so input lines depend
        // on this object.
        Obj("EventSystem", root.transform).gameObject.AddComponent<EventSystem>();
        return root;
    }

    static GameObject Scene1()
    {
        GameObject root = new GameObject("LevelRoot");
        LevelRoot level = root.AddComponent<LevelRoot>();
        Transform canvas = Obj("Canvas", root.transform);
        level.roleSpine = Add<SkeletonGraphic>("Role", canvas);
        // The effect pairs EffectEvent with EffectAnimation, which sends VictoryEvent 1.5 seconds
        // after it starts.
        level.victoryEffect = Engine.Prefab("VictoryEffect", () => Add<EffectEvent>("VictoryEffect", null).gameObject.AddComponent<EffectAnimation>().gameObject);
        Button("AutoComplete", canvas, level.AutoCompleteBtn);
        Button("Back", canvas, level.CloseOnClick);
        return root;
    }

    static GameObject Menu()
    {
        MenuUI menu = Add<MenuUI>("MenuUI", null);
        menu.theme = Add<SkeletonGraphic>("Theme", menu.transform);
        foreach (string name in new[] { "Start", "Options", "Gallery", "Exit" })
        {
            // The button is made with no listener and wired just below, because the Start handler
            // captures button and needs it to exist first.
            Button button = Button(name, menu.transform, null);
            // "Exit" and any other name fall to the default arm. Start passes the button's own
            // Image to StartOnClick.
            button.onClick.AddListener(name switch
            {
                "Start" => () => menu.StartOnClick(button.GetComponent<Image>()),
                "Options" => menu.OptionOnClick,
                "Gallery" => menu.GalleryOnClick,
                _ => menu.ExitOnClick,
            });
            // HexToColor reads "FFFFFF66" as white at 0x66 = 102, so alpha 102/255 = 0.4. Flower
            // below gets alpha 0.
            Add<RawImage>("Image", button.transform, Tools.HexToColor("FFFFFF66"));
            Add<RawImage>("Flower", button.transform, Tools.HexToColor("FFFFFF00"));
            Text(button.transform, "Menu_" + name);
            // Hover carries the enter and exit calls that Pointer's "enter" and "leave" lines run.
            Hover hover = button.gameObject.AddComponent<Hover>();
            hover.enter = () => menu.OnEnter(button.transform);
            hover.exit = menu.OnExit;
        }
        return menu.gameObject;
    }

    static GameObject SelectLevel()
    {
        SelectLevelUI select = Add<SelectLevelUI>("SelectLevelUI", null);
        select.scrollRect = Add<ScrollRect>("Scroll", select.transform);
        select.letterGroup = new List<Transform>();
        for (int i = 1; i <= 10; i++)
        {
            // Copied so that each Unlocked button passes its own chapter 1..10 instead of the
            // shared loop variable.
            int root = i;
            Transform letter = Obj("Letter_" + i, select.scrollRect.transform);
            select.letterGroup.Add(letter);
            Button("Unlocked", letter, () => select.LetterOnClick(root));
            Obj("Locked", letter);
            // These lists, like letterGroup, get one entry per chapter in order, so index i-1
            // belongs to chapter i.
            select.progress.Add(Add<RawImage>("Progress", letter));
            select.roleHeads.Add(Add<RawImage>("Head", letter));
            select.roleBanners.Add(Add<RawImage>("Banner", letter));
        }
        Spaced(select.transform, "Preview");
        Button("Close", select.transform, select.CloseOnClick);
        return select.gameObject;
    }

    static GameObject LevelDetail()
    {
        LevelDetailUI detail = Add<LevelDetailUI>("LevelDetailUI", null);
        detail.levelGroup = new List<Transform>();
        for (int i = 1; i <= 3; i++)
        {
            int sub = i;
            Transform level = Obj("Level_" + i, detail.transform);
            detail.levelGroup.Add(level);
            // LevelDetailUI.UpdateData finds the children "Unlocked" and "Locked" by name, so
            // these names must stay as they are. Sub level i of chapter r is level (r-1)*3+i, e.g.
            // chapter 2, sub 1 is level 4.
            Button("Unlocked", level, () => detail.LevelOnClick(sub));
            Obj("Locked", level);
        }
        Spaced(detail.transform, "Details");
        Button("Close", detail.transform, detail.CloseOnClick);
        return detail.gameObject;
    }

    static GameObject Options()
    {
        OptionsUI options = Add<OptionsUI>("OptionsUI", null);
        Transform panel = options.panel = Add<Image>("Panel", options.transform).transform;
        panel.gameObject.AddComponent<Alpha>();
        options.windowBtn = Button("Window", panel, () => options.SwitchScreenMode(false)).GetComponent<Image>();
        options.windowLabel = Add<RawImage>("Label", options.windowBtn.transform);
        Text(options.windowBtn.transform, "Options_Window");
        options.fullScreenBtn = Button("FullScreen", panel, () => options.SwitchScreenMode(true)).GetComponent<Image>();
        options.fullScreenLabel = Add<RawImage>("Label", options.fullScreenBtn.transform);
        Text(options.fullScreenBtn.transform, "Options_FullScreen");
        options.soundSlider = Add<Slider>("Sound", panel);
        // The slider's value v is ignored; the handler gets the slider itself and reads its value
        // there.
        options.soundSlider.onValueChanged.AddListener(v => options.SoundValueChange(options.soundSlider));
        Text(options.soundSlider.transform, "Options_Sound");
        options.musicSlider = Add<Slider>("Music", panel);
        options.musicSlider.onValueChanged.AddListener(v => options.MusicValueChange(options.musicSlider));
        Text(options.musicSlider.transform, "Options_Music");
        options.dropLanguage = Dropdown("Language", panel, languages, 0, options.LanguageValueChange);
        options.dropResolution = Dropdown("Resolution", panel, resolutions, 4, options.ResolutionValueChange);
        Toggle item = Add<Toggle>("Item", panel);
        Add<Image>("Item_Label", item.transform, Tools.HexToColor("A48FBBFF"));
        // The toggle is passed, not the new state, as with the sliders.
        item.onValueChanged.AddListener(on => options.ToggleValueChange(item));
        options.closeBtn = Button("Close", panel, options.CloseOnClick).gameObject;
        return options.gameObject;
    }

    static GameObject DLCWindow()
    {
        DLCWindow window = Add<DLCWindow>("DLCWindow", null);
        Add<Image>("BlackBG", window.transform, new Color(0, 0, 0)).gameObject.AddComponent<Alpha>();
        window.panel = Add<Image>("Panel", window.transform).transform;
        window.panel.gameObject.AddComponent<Alpha>();
        // Declared before it is assigned so the lambda can capture close. By the time a click
        // runs, the variable holds the button.
        Button close = null;
        close = Button("Close", window.panel, () => window.ClosePanel(close));
        return window.gameObject;
    }

    static GameObject Gallery()
    {
        GalleryViewUI gallery = Add<GalleryViewUI>("GalleryViewUI", null);
        gallery.panel = Add<Image>("Panel", gallery.transform).transform;
        Button("Close", gallery.panel, gallery.CloseOnClick);
        return gallery.gameObject;
    }

    static GameObject Dialogue()
    {
        DialogueUI dialogue = Add<DialogueUI>("Dialogue", null);
        Spaced(dialogue.transform, "Dialogue");
        return dialogue.gameObject;
    }

    // A placeholder board: a grid of tiles 100 apart whose connectors all meet when each tile
    // stands on its CorrectPos, laid out shifted round by a step that varies with the level.
    static GameObject Board(int level)
    {
        ChessPanel board = Add<ChessPanel>("Board", null);
        // For level 1: columns 3, count 6, shift 1+1%5 = 2. For level 2: columns 2, count 4, shift
        // 1+2%3 = 3. The shift always falls in 1..count-1 and is never 0 modulo count, so every
        // tile starts away from its CorrectPos.
        int columns = 2 + level % 2, count = columns * 2, shift = 1 + level % (count - 1);
        for (int i = 0; i < count; i++)
        {
            int x = i % columns, y = i / columns;
            Block block = Add<Block>("Tile_" + (i + 1), board.transform);
            block.CorrectPos = new Vector3(x * 100, y * 100);
            int at = (i + shift) % count;
            // Tile i is drawn in slot (i+shift)%count. For level 1, tile 0 belongs at (0,0) but
            // starts at slot 2, (200,0).
            block.transform.localPosition = new Vector3(at % columns * 100, at / columns * 100);
            block.animSequence = i;
            // At 90 across on a 100 grid, neighbouring colliders leave a gap. Pointer refuses a
            // tile whose collider is disabled.
            block.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(90, 90);
            // Edge index e is closed when (e+level)%3 == 0. For level 1, edge 2 is closed because
            // (2+1)%3 == 0.
            bool Open(int edge) => (edge + level) % 3 != 0;
            // In the order up, down, left, right. The edge between columns x and x+1 of row y is
            // index x+2y+3 from both tiles: the left tile's right and the right tile's left,
            // (x+1)+2y+2. Both rows of column x share Open(x) for their vertical connectors, so
            // each pair of connectors opens or closes together.
            block.valve = new[] { y == 0 && Open(x), y == 1 && Open(x), x > 0 && Open(x + y * 2 + 2), x < columns - 1 && Open(x + y * 2 + 3) };
            Add<Image>("Sign", block.transform);
            Add<Image>("Surface", block.transform);
        }
        return board.gameObject;
    }

    // One input line; what the game prints meanwhile goes to the console.
    public static void Run(string line)
    {
        // Splitting into at most three parts keeps everything after the name as one value. A
        // missing word throws, and the catch below reports it.
        string[] words = line.Trim().Split(' ', 3);
        try
        {
            switch (words[0])
            {
                case "wait":
                    // Seconds are parsed with the invariant culture, so "." is the decimal point,
                    // then turned into frames at 60 per second. "wait 1.5" runs 90 frames;
                    // anything below 1/120 second runs none.
                    for (int i = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * 60); i > 0; i--) Engine.Frame();
                    break;
                case "tree":
                    foreach ((GameObject go, string path, int depth) in Walk(null, "", 0))
                        Console.WriteLine(new string(' ', depth * 2) + go.name + string.Concat(go.components.Select(Show)));
                    break;
                case "key":
                    // Any argument is ignored: Space is held for exactly one frame and then
                    // released.
                    Engine.keyDown = KeyCode.Space;
                    Engine.Frame();
                    Engine.keyDown = null;
                    break;
                case "quit":
                    Engine.quit = true;
                    break;
                case "click":
                case "enter":
                case "leave":
                case "set":
                    Pointer(words[0], words[1], words.Length > 2 ? words[2] : null);
                    break;
                default:
                    Console.WriteLine("input: wait SECONDS, tree, click NAME, enter NAME, leave NAME, set NAME VALUE, key space, quit");
                    break;
            }
        }
        catch (Exception e) { Engine.Report(e); }
    }

    // Through the event system: nothing while it is off, and a tile only while its collider is on.
    static void Pointer(string action, string name, string value)
    {
        GameObject go = Find(name);
        EventSystem events = Object.FindObjectOfType<EventSystem>();
        Collider2D collider = go?.GetComponent<Collider2D>();
        // The checks run in order: a missing object first, then no EventSystem, an inactive one,
        // or a disabled collider. An object with no collider passes, since a null collider does
        // not compare equal to false.
        if (go == null) Console.WriteLine("no active object " + name);
        else if (events == null || !events.IsActive() || collider?.enabled == false) Console.WriteLine("refused: " + name);
        else if (action == "click") go.components.OfType<IPointerClickHandler>().ToList().ForEach(h => h.OnPointerClick(new PointerEventData()));
        else if (action == "enter") go.GetComponent<Hover>()?.enter();
        else if (action == "leave") go.GetComponent<Hover>()?.exit();
        else if (go.GetComponent<Slider>() is Slider slider) slider.value = float.Parse(value, CultureInfo.InvariantCulture);
        else if (go.GetComponent<TMP_Dropdown>() is TMP_Dropdown dropdown) dropdown.value = int.Parse(value);
        else if (go.GetComponent<Toggle>() is Toggle toggle) toggle.isOn = value == "on";
    }

    // The last active object, in hierarchy order, whose path is name or ends in it.
    public static GameObject Find(string name) => Walk(null, "", 0).Where(o => o.path == name || o.path.EndsWith("/" + name)).Select(o => o.go).LastOrDefault();

    // The active objects in hierarchy order, with their paths.
    static IEnumerable<(GameObject go, string path, int depth)> Walk(Transform parent, string path, int depth) =>
        (parent == null ? Engine.objects.Where(g => g.transform.parent == null).Select(g => g.transform).ToList() : parent.children.ToList())
        .Where(t => t.gameObject.activeInHierarchy)
        .SelectMany(t => new[] { (t.gameObject, path + t.name, depth) }.Concat(Walk(t, path + t.name + "/", depth + 1)));

    // What a component shows a player.
    static string Show(Component c) => c switch
    {
        Block b => " valves " + string.Concat(b.valve.Select(v => v ? 1 : 0)),
        Image i => (i.sprite == null ? "" : " sprite " + i.sprite.name) + Hex(i.color),
        RawImage r => (r.texture == null ? "" : " texture " + r.texture.name) + Hex(r.color),
        TMP_Text t => $" \"{t.text}\" size {t.fontSize} spacing {t.lineSpacing}",
        Slider s => " value " + s.value,
        TMP_Dropdown d => $" value {d.value} {d.options[d.value].text}",
        Toggle t => t.isOn ? " on" : " off",
        SkeletonGraphic s => $" animation {s.skeletonDataAsset?.name} {s.AnimationState?.current}",
        ScrollRect s => " scroll " + s.verticalNormalizedPosition.ToString("0.##"),
        EventSystem e => e.enabled ? "" : " off",
        Transform t => (t.localPosition == default ? "" : " at " + t.localPosition) + (t.localScale.x == 1 ? "" : " scale " + t.localScale.x.ToString("0.##")),
        _ => "",
    };

    /// <summary>
    /// Each channel is scaled by 255, rounded and written as two hex digits. Alpha 0.5 gives 127.5,
    /// and Math.Round rounds half to even, giving 128, "80".
    /// </summary>
    static string Hex(Color c) => " #" + string.Concat(new[] { c.r, c.g, c.b, c.a }.Select(v => ((int)Math.Round(v * 255)).ToString("X2")));

    static void Prefab(string path, Func<GameObject> build) => Engine.assets[path] = Engine.Prefab(Path.GetFileName(path), build);

    static void Assets<T>(Dictionary<string, Object> registry, params string[] paths) where T : Object, new()
    {
        // Every path gets a new empty object named after its last segment. A path registered again
        // replaces the earlier entry.
        foreach (string path in paths) registry[path] = new T { name = Path.GetFileName(path) };
    }

    static void Skeleton(Dictionary<string, Object> registry, string path, string animation) =>
        registry[path] = new SkeletonDataAsset { name = Path.GetFileName(path), animations = new[] { animation } };

    static Transform Obj(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        // Passing false keeps the new object's local values. A null parent leaves it at the root,
        // where Walk finds it.
        go.transform.SetParent(parent, false);
        return go.transform;
    }

    static T Add<T>(string name, Transform parent) where T : Component => Obj(name, parent).gameObject.AddComponent<T>();

    static T Add<T>(string name, Transform parent, Color color) where T : Graphic
    {
        T graphic = Add<T>(name, parent);
        graphic.color = color;
        return graphic;
    }

    static Button Button(string name, Transform parent, Action click)
    {
        // The Image is added first so the button has a graphic on its own object.
        Button button = Add<Image>(name, parent).gameObject.AddComponent<Button>();
        if (click != null) button.onClick.AddListener(click);
        return button;
    }

    /// <summary>
    /// The text is empty until LocalizeText.InitLocalize fills it from the key.
    /// </summary>
    static void Text(Transform parent, string key) => Add<TextMeshProUGUI>("Text", parent).gameObject.AddComponent<LocalizeText>().key = key;

    static void Spaced(Transform parent, string type)
    {
        FontSpacing spacing = Add<FontSpacing>("TMP Text", parent);
        // FontSpacing gets the text on its own object, named "TMP Text", with type choosing its
        // spacing.
        spacing.tmp = spacing.gameObject.AddComponent<TextMeshProUGUI>();
        spacing.type = type;
    }

    static TMP_Dropdown Dropdown(string name, Transform parent, string[] options, int value, Action<TMP_Dropdown> change)
    {
        TMP_Dropdown dropdown = Add<TMP_Dropdown>(name, parent);
        dropdown.options = options.Select(o => new TMP_Dropdown.OptionData(o)).ToList();
        // The value is set before the listener is added, so building the dropdown never calls
        // change.
        dropdown.value = value;
        dropdown.onValueChanged.AddListener(v => change(dropdown));
        Text(dropdown.transform, "Options_" + name);
        return dropdown;
    }
}

// The pointer entering and leaving a menu button, as the button's event trigger would call them.
public class Hover : MonoBehaviour
{
    /// <summary>
    /// Set by Menu for each button and invoked by Pointer's enter and leave lines.
    /// </summary>
    public Action enter, exit;
}

// The victory effect's animation: once it has played, its event sends VictoryEvent.
public class EffectAnimation : MonoBehaviour
{
    IEnumerator Start()
    {
        yield return new WaitForSeconds(1.5f);
        // SendMessage reaches every component on this object that has VictoryEvent, including the
        // EffectEvent that Scene1 puts beside it.
        SendMessage("VictoryEvent");
    }
}
