// play/: the console program that does the engine's part for the game in src/, through the stand-in in
// stubs/UnityEngine. It builds the fighter prefabs and the Menu and Game scenes as the engine's scene
// files would, turns typed commands into clicks, hovers and waits, and prints the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Fighter prefabs and scene builders are registered once in Start, and every later command goes
/// through Do. The hover table and the pending leave action are static, so they carry over from one
/// command to the next; both scene builders clear the table, so it holds only the current scene's
/// buttons.
/// </summary>
public static class Play
{
    /// <summary>
    /// The order sets the order of the menu cards and the library page numbers. Each name must also
    /// match a Character subclass in the game's assembly and a Resources asset, because Fighter and
    /// Menu look both up by this name.
    /// </summary>
    public static readonly string[] fighters = { "Atera", "Baro", "Besty", "Eden", "Gaku", "Hina", "Iris", "Mia", "Miso", "Negi", "Noah", "Shinpei" };
    const string help = "commands: click LABEL | hover LABEL | leave | pick NAME | target N | info N | wait | quit\n";
    /// <summary>
    /// Buttons here get no pointer events, so this table gives each hoverable button its enter and
    /// exit actions. Game fills it for the three skill buttons.
    /// </summary>
    static readonly Dictionary<Button, (Action enter, Action exit)> hovers = new Dictionary<Button, (Action, Action)>();
    /// <summary>
    /// Holds the exit action of the last hover, which "leave" runs. A new hover replaces it without
    /// running the old one.
    /// </summary>
    static Action leave;

    static void Main()
    {
        Start();
        Console.Write(Screen());
        string line;
        // The loop stops when Application.Quit has set Engine.quit (the menu's Quit button), at
        // the end of input, or on a typed "quit".
        while (!Engine.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.Write(Do(line));
        }
    }

    public static void Start()
    {
        foreach (string name in fighters)
        {
            Engine.AddPrefab(name, Fighter(name));
        }
        Engine.scenes["Menu"] = Menu;
        Engine.scenes["Game"] = Game;
        SceneManager.LoadScene("Menu");
        Engine.Frame();
    }

    /// <summary>
    /// Runs one typed command and answers with the screen, or with the commands when the word is unknown.
    /// </summary>
    public static string Do(string line)
    {
        // The line is split into at most two parts, so a label with spaces, such as "2 Players" or
        // "Vs Computer", stays whole in arg.
        string[] words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        // Both lookups run before the switch. card is a shown Sample whose object name equals arg,
        // and button is the first shown button whose label equals arg; each is null when nothing
        // matches.
        GameObject card = Shown<Sample>().FirstOrDefault(s => s.name == arg)?.gameObject;
        Button button = Shown<Button>().FirstOrDefault(b => Label(b) == arg);
        switch (words[0])
        {
            // A locked or unmatched click fails this guard and falls to the plain "click" case
            // below, which reports it.
            case "click" when button && button.interactable:
                button.onClick.Invoke();
                break;
            // A card is tried before a button, so a card wins the hover when a card and a
            // hoverable button share a label.
            case "hover" when card:
                card.SendMessage("OnMouseEnter");
                // The closure keeps this card, so a later "leave" still reaches it after other
                // commands.
                leave = () => card.SendMessage("OnMouseExit");
                break;
            case "hover" when button && hovers.ContainsKey(button):
                hovers[button].enter();
                leave = hovers[button].exit;
                break;
            case "leave":
                leave?.Invoke();
                leave = null;
                break;
            case "pick" when card:
                card.SendMessage("OnMouseDown");
                break;
            case "target":
            case "info":
                int n;
                // Outside the Game scene the list is empty, so every number is rejected.
                List<Character> chars = Engine.scene == "Game" ? GameManager.GMInstance.chars : new List<Character>();
                // Numbers are 1-based: "target 1" means chars[0].
                if (!int.TryParse(arg, out n) || n < 1 || n > chars.Count)
                {
                    return "no fighter " + arg + "\n" + Screen();
                }
                // This moves the mouse over the fighter. For example, a fighter at (-2, 1) with
                // the camera at the origin maps to screen point (744, 648), because one unit is
                // 108 pixels from the centre (960, 540).
                Input.mousePosition = Camera.main.WorldToScreenPoint(chars[n - 1].transform.position);
                // Button 0 is pressed for target and button 1 for info, each for this frame only.
                // The case returns without the shared Frame below, so this is the only frame the
                // command runs.
                Engine.Frame(words[0] == "target" ? 0 : 1);
                return Screen();
            case "wait":
                // One wait runs only the earliest pending Invoke or coroutine step, so a sequence
                // may need several waits.
                if (!Engine.Wait())
                {
                    return "nothing is pending\n" + Screen();
                }
                break;
            case "click":
            case "hover":
            case "pick":
                // These cases are reached only when the guarded ones above failed: nothing shown
                // has that name, the button is locked, or the button has no hover actions.
                return "nothing shown and unlocked is called " + arg + "\n" + Screen();
            default:
                return help;
        }
        // One frame after each accepted command lets Start and Update react before the screen is
        // drawn.
        Engine.Frame();
        return Screen();
    }

    /// <summary>
    /// Every shown text, button and card, each fighter, the sounds played since the last screen and the
    /// music playing.
    /// </summary>
    public static string Screen()
    {
        StringBuilder screen = new StringBuilder($"== {Engine.scene} ==\n");
        // Texts under a button or a fighter are left out here, because button labels appear in the
        // buttons line and fighter texts in the fighter lines. Empty texts are skipped.
        foreach (TextMeshProUGUI text in Shown<TextMeshProUGUI>().Where(t => t.text != "" && !Under<Button>(t) && !Under<Character>(t)))
        {
            screen.Append(text.text.Replace("\r", "") + "\n");
        }
        screen.Append("buttons:" + string.Concat(Shown<Button>().Select(b => $" [{Label(b)}{(b.interactable ? "" : " locked")}]")) + "\n");
        if (Shown<Sample>().Any())
        {
            screen.Append("cards: " + string.Join(" ", Shown<Sample>().Select(s => s.name)) + "\n");
        }
        if (Engine.scene == "Game")
        {
            foreach (Character c in GameManager.GMInstance.chars)
            {
                // In the prefab Fighter builds, child 2 is Canvas (after Body and Shadow), its
                // child 0 is HP, and HP's children come in creation order: Bar, HP Text, Log,
                // Target Mark, Turn Mark.
                Transform ui = c.transform.GetChild(2).GetChild(0);
                TextMeshProUGUI log = ui.GetChild(2).GetComponent<TextMeshProUGUI>();
                screen.Append($"{c.id + 1} {c.data.name} P{c.team} HP {ui.GetChild(1).GetComponent<TextMeshProUGUI>().text}"
                    + (ui.GetChild(4).gameObject.activeSelf ? " TURN" : "") + (ui.GetChild(3).gameObject.activeSelf ? " TARGET" : "")
                    + (c.isDeath ? " DOWN" : "") + "\n");
                if (log.gameObject.activeSelf)
                {
                    // Each non-empty log line is printed under its fighter, indented four spaces.
                    screen.Append(string.Concat(log.text.Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => "    " + l + "\n")));
                }
            }
        }
        // Only sources on shown objects count.
        AudioSource[] sources = Shown<AudioSource>().ToArray();
        screen.Append("sounds: " + string.Join(", ", sources.SelectMany(s => s.played)) + "\n");
        screen.Append("music: " + string.Join(", ", sources.Where(s => s.isPlaying).Select(s => s.clip)) + "\n");
        // Clearing after printing makes each screen list only the sounds played since the previous
        // screen.
        foreach (AudioSource source in sources)
        {
            source.played.Clear();
        }
        return screen.ToString();
    }

    static IEnumerable<T> Shown<T>()
    {
        // Prefabs are removed from Engine.objects, so they never show here. An object counts as
        // shown only when it and every parent are active, and only its first component of type T
        // is taken.
        return Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c != null);
    }

    static string Label(Button button)
    {
        // The label is the first TextMeshProUGUI found on the button or depth-first below it; Btn
        // gives every button one.
        return button.GetComponentInChildren<TextMeshProUGUI>().text;
    }

    static bool Under<T>(Component component)
    {
        // The search starts at the parent, so a T on the component's own object does not count.
        for (Transform t = component.transform.parent; t != null; t = t.parent)
        {
            if (t.GetComponent<T>() != null)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A fighter prefab: its own component, an Animator, a collider, two placeholders for the art, and
    /// child 2 holding the bar, HP text, log, target mark and turn mark that Character.Awake looks up.
    /// </summary>
    static GameObject Fighter(string name)
    {
        GameObject fighter = new GameObject(name);
        fighter.AddComponent<Animator>();
        // A mouse point must fall inside this 1.5 by 2 unit box, centred on the fighter, for the
        // stub's Physics2D.OverlapPoint to return it.
        fighter.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 2);
        // Body and Shadow are made first, so Canvas becomes child 2, the index Screen reads.
        Child(fighter, "Body");
        Child(fighter, "Shadow");
        GameObject hp = Child(Child(fighter, "Canvas"), "HP");
        Child<Image>(hp, "Bar");
        Child<TextMeshProUGUI>(hp, "HP Text");
        Child<TextMeshProUGUI>(hp, "Log");
        Child(hp, "Target Mark");
        Child(hp, "Turn Mark");
        // The component type is found by the fighter's name in the assembly that declares
        // Character, so each name needs a type of exactly that name there.
        Character character = (Character)fighter.AddComponent(typeof(Character).Assembly.GetType(name));
        // Loaded assets are cached by path, so this prefab and the Menu card for the same fighter
        // share one CharacterData object.
        character.data = Resources.Load<CharacterData>(name);
        return fighter;
    }

    static void Menu()
    {
        // The Menu has no hoverable buttons, so the table is emptied of any previous Game scene's
        // entries.
        hovers.Clear();
        MenuManager manager = new GameObject("MenuManager").AddComponent<MenuManager>();
        // Only the main menu panel starts active; the other panels stay hidden until something
        // activates them.
        GameObject menu = Child(null, "Menu"), mode = Child(null, "Mode", false), pick = Child(null, "Pick", false);
        GameObject charPick = Child(null, "Characters", false), load = Child(null, "Load", false), lib = Child(null, "Library", false);
        Btn(menu, "2 Players", () => manager.Menu(0));
        Btn(menu, "Vs Computer", () => manager.Menu(1));
        Btn(menu, "Library", manager.Library);
        Btn(menu, "Quit", manager.QuitGame);
        Btn(mode, "1 vs 1", () => manager.Mode(2));
        Btn(mode, "2 vs 2", () => manager.Mode(4));
        Btn(mode, "3 vs 3", () => manager.Mode(6));
        Btn(mode, "Back", manager.ModeToMenu);
        TextMeshProUGUI pickText = Child<TextMeshProUGUI>(pick, "Pick Text");
        Btn(pick, "Back", manager.PickToMode);
        // One card is made per fighter, in fighters order, under the hidden Characters panel. Each
        // card object is named after its fighter, the name that pick and hover match.
        manager.samples = fighters.Select(name => Child<Sample>(charPick, name)).ToArray();
        Child<TextMeshProUGUI>(load, "Loading").text = "Loading...";
        TextMeshProUGUI libText = Child<TextMeshProUGUI>(lib, "Lib Text");
        manager.libTexts = new string[fighters.Length];
        for (int i = 0; i < fighters.Length; i++)
        {
            // The loop variable is copied because every closure would otherwise see its final
            // value, 12.
            int page = i;
            CharacterData data = manager.samples[i].data = Resources.Load<CharacterData>(fighters[i]);
            // A library page is the fighter's name followed by each skill info entry, separated by
            // blank lines.
            manager.libTexts[i] = data.name + "\n\n" + string.Join("\n\n", data.skillInfo);
            Btn(lib, fighters[i], () => manager.SetLib(page));
        }
        Btn(lib, "Back", manager.BackLibrary);
        // Each name here must be a field of MenuManager, or GetField in Set returns null.
        Set(manager, "menu", menu, "mode", mode, "pick", pick, "charPick", charPick, "load", load, "lib", lib,
            "infoText", Child<TextMeshProUGUI>(null, "Info Text"), "pickText", pickText, "libText", libText);
        Audio();
    }

    static void Game()
    {
        hovers.Clear();
        // The camera sits at the origin with z -10; Camera.main returns it, and target and info
        // use it to turn fighter positions into screen points.
        new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
        GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
        // All three backgrounds start hidden, and each has a Name text, so Screen prints whichever
        // one becomes active.
        GameObject[] bgs = Enumerable.Range(1, 3).Select(i => Child(null, "Background " + i, false)).ToArray();
        foreach (GameObject bg in bgs)
        {
            Child<TextMeshProUGUI>(bg, "Name").text = bg.name;
        }
        TextMeshProUGUI turnText = Child<TextMeshProUGUI>(null, "Turn Text"), totalTurnText = Child<TextMeshProUGUI>(null, "Total Turn Text");
        // No click listener is added here, and hovers gives these buttons their tooltip open and
        // close actions.
        Button[] skills = Enumerable.Range(1, 3).Select(i => Btn(null, "Skill " + i, null)).ToArray();
        (manager.btn1, manager.btn2, manager.btn3) = (skills[0], skills[1], skills[2]);
        for (int i = 0; i < 3; i++)
        {
            int index = i + 1;
            hovers[skills[i]] = (() => manager.OpenSkillInfo(index), manager.CloseSkillInfo);
        }
        GameObject tooltip = Child(null, "Tooltip", false), infoPanel = Child(null, "Info Panel", false), load = Child(null, "Load", false);
        Child<TextMeshProUGUI>(load, "Loading").text = "Loading...";
        TextMeshProUGUI infoText = Child<TextMeshProUGUI>(infoPanel, "Info Text");
        Btn(infoPanel, "Close", manager.CloseInfoPanel);
        AudioManager audio = Audio();
        // There is one music clip per background, named after the background at the same index,
        // for example "Background 2 Music".
        audio.bgm = bgs.Select(bg => new AudioClip { name = bg.name + " Music" }).ToArray();
        // The volumes pair with bgm by index.
        audio.volumebgm = new[] { 0.5f, 0.4f, 0.6f };
        audio.sfx = new[] { new AudioClip { name = "End" } };
        // Slots 0, 2 and 4 are team 1's on the left, 1, 3 and 5 team 2's on the right.
        Vector3[] spawnPos = { new Vector3(-2, 1), new Vector3(2, 1), new Vector3(-4, 0), new Vector3(4, 0), new Vector3(-6, -1), new Vector3(6, -1) };
        manager.chars = new List<Character>();
        Set(manager, "turnText", turnText, "totalTurnText", totalTurnText, "giveUpBtn", Btn(null, "Give Up", null), "skipBtn", Btn(null, "Skip", null),
            "skillInfoText", Child<TextMeshProUGUI>(tooltip, "Skill Info Text"), "infoPanel", infoPanel, "loadPanel", load,
            "infoText", infoText, "bgs", bgs, "spawnPos", spawnPos);
    }

    static AudioManager Audio()
    {
        AudioManager audio = new GameObject("AudioManager").AddComponent<AudioManager>();
        // The BGM and SFX child sources are the ones Screen reads for the music and sounds lines.
        Set(audio, "bgmSource", Child<AudioSource>(audio.gameObject, "BGM"), "sfxSource", Child<AudioSource>(audio.gameObject, "SFX"));
        return audio;
    }

    static GameObject Child(GameObject parent, string name, bool active = true)
    {
        GameObject child = new GameObject(name);
        // A null parent makes a root object.
        child.transform.parent = parent?.transform;
        // An inactive object hides its whole subtree, since activeInHierarchy checks every parent.
        child.SetActive(active);
        return child;
    }

    static T Child<T>(GameObject parent, string name) where T : Component
    {
        return Child(parent, name).AddComponent<T>();
    }

    static Button Btn(GameObject parent, string label, Action onClick)
    {
        Button button = Child<Button>(parent, label);
        // The button's object and its Label child are both named after the label; Label reads the
        // child's text.
        Child<TextMeshProUGUI>(button.gameObject, "Label").text = label;
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    /// <summary>
    /// Fills serialized fields by name, as the engine's inspector does.
    /// </summary>
    static void Set(object target, params object[] pairs)
    {
        // Arguments must alternate field name and value.
        for (int i = 0; i < pairs.Length; i += 2)
        {
            // Public and non-public instance fields are searched, but a private field declared in
            // a base class is not found.
            target.GetType().GetField((string)pairs[i], BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, pairs[i + 1]);
        }
    }
}
