// The host: it stands in for the Unity player and the game's scenes. It builds in code the objects
// that each scene needs (no scene files, no art), runs the frames, feeds typed commands in as input
// and prints the screen as text. Usage: dotnet run --project example [MAP.txt ...]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Reads level maps from the files named on the command line, or else from every .txt file in the
/// levels folder beside the program in path order, and registers one scene builder for each build
/// index: 0 is the title, 1 is level select, 2 to 1 + map count are the levels, and the last is the
/// credits. The prefabs are built once into static fields before any scene loads, and every scene
/// builder shares them. Main then turns each nonblank console line into input, runs frames through
/// Settle until the game goes quiet, and prints the screen as text through Print and Board. The
/// host stops at the end of input or when the game sets Engine.quit.
/// </summary>
static class Program
{
    /// <summary>
    /// One entry per map file, holding its nonblank lines; map i is loaded by build index i + 2 and
    /// matches the level data with id i.
    /// </summary>
    static readonly List<string[]> maps = new List<string[]>();
    /// <summary>
    /// The enum order fixes the index of each type in pegs, shapes and the preview list, so the
    /// letter string "CSNX" used by Level and Board must list the types in this same order.
    /// </summary>
    static readonly PegController.Type[] types = (PegController.Type[])Enum.GetValues(typeof(PegController.Type));
    static GameObject gameManager, floorTile, solidBlock, levelButton;
    static GameObject[] pegs, shapes;

    static void Main(string[] args)
    {
        // With the invariant culture, float.Parse and the number formats use '.', so "wait 0.5"
        // means half a second on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        IEnumerable<string> files = args.Length > 0 ? args : Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "levels"), "*.txt").OrderBy(f => f);
        foreach (string file in files)
            maps.Add(File.ReadAllLines(file).Where(l => l.Trim().Length > 0).ToArray());
        MakePrefabs();
        // Build indices follow the order of these Add calls; with 3 maps the scenes are Title 0,
        // LevelSelect 1, levels 2 to 4 and Credits 5.
        Engine.scenes.Add(Title);
        Engine.scenes.Add(LevelSelect);
        for (int i = 0; i < maps.Count; i++)
        {
            string[] map = maps[i];
            // The local copy gives each lambda its own map; a lambda that read maps[i] would see i
            // as it stands after the loop ends.
            Engine.scenes.Add(() => Level(map));
        }
        Engine.scenes.Add(Credits);
        // A finished level's board is printed just before the next scene replaces it, because
        // after the load its objects are gone; with 3 maps, build index 4 gives level 2 and is
        // printed, while the credits at 5 give 3 and are not.
        Engine.sceneEnding = () => { int level = SceneManager.GetActiveScene().buildIndex - 2; if (level >= 0 && level < maps.Count) Print(); };
        Engine.Load(0);
        Settle(0);
        Print();
        string line;
        // ReadLine returns null at the end of input, which ends the loop as surely as a quit does.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0)
                continue;
            // The command is echoed so that the transcript shows each input above the screen it
            // produced.
            Console.WriteLine("> " + line.Trim());
            float wait = 0;
            // The count of 2 keeps everything after the first space as one argument, so "set
            // Crease Shading 1" gives "set" and "Crease Shading 1".
            string[] words = line.Trim().Split(' ', 2);
            string arg = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "up": Input.axes["Vertical"] = 1; break;
                case "down": Input.axes["Vertical"] = -1; break;
                case "left": Input.axes["Horizontal"] = -1; break;
                case "right": Input.axes["Horizontal"] = 1; break;
                // Both key names are passed through exactly as typed.
                case "escape": case "v": Input.keysUp.Add(words[0]); break;
                case "space": Input.buttonsUp.Add("Jump"); break;
                // Any argument other than "up" scrolls down.
                case "scroll": Input.axes["Mouse ScrollWheel"] = arg == "up" ? 0.1f : -0.1f; break;
                case "click":
                    // The position is read from "X Z" by Point and stands for the screen point of
                    // the click.
                    Input.mousePosition = Point(arg);
                    Input.mouseButton = true;
                    Input.buttonsUp.Add("Fire1");
                    break;
                case "touch": Input.touches.Add(new Touch { position = Point(arg) }); break;
                // The seconds raise the least time that Settle runs after this command; other
                // commands leave it at 0.
                case "wait": wait = float.Parse(arg); break;
                case "press":
                    Selectable pressed = Element(arg);
                    // A button is pressed through its own Press; a toggle is flipped directly.
                    if (pressed is Button button)
                        button.Press();
                    else if (pressed is Toggle toggle)
                        toggle.isOn = !toggle.isOn;
                    else
                        Console.WriteLine("no button or toggle named " + arg);
                    break;
                case "set":
                    // The last space splits the name from the value, so a name may contain spaces;
                    // with no space cut is -1, no control is looked up and the help message is
                    // printed.
                    int cut = arg.LastIndexOf(' ');
                    Selectable control = cut > 0 ? Element(arg.Substring(0, cut)) : null;
                    string value = arg.Substring(cut + 1);
                    if (control is Slider slider)
                        slider.value = float.Parse(value);
                    else if (control is Dropdown dropdown)
                        dropdown.value = int.TryParse(value, out int index) ? index : dropdown.options.FindIndex(o => o.Equals(value, StringComparison.OrdinalIgnoreCase));
                    else
                        Console.WriteLine("no slider or dropdown in: " + arg);
                    break;
                default:
                    // continue skips Settle and Print, so an unknown command runs no frame.
                    Console.WriteLine("commands: up down left right escape v space, scroll up|down, click X Z, touch X Z, press NAME, set NAME VALUE, wait SECONDS");
                    continue;
            }
            Settle(wait);
            if (!Engine.quit)
                Print();
        }
        if (Engine.quit)
            Console.WriteLine("quit");
    }

    static Vector2 Point(string arg)
    {
        // Splits on any run of spaces, so "3  4" gives (3, 4); numbers past the second are
        // ignored.
        float[] xz = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(float.Parse).ToArray();
        return new Vector2(xz[0], xz[1]);
    }

    /// <summary>Runs the frames: the first with this command's input, then until nothing moves (at least half a second, at most ten).</summary>
    static void Settle(float wait)
    {
        // The wait adds to both limits. With wait 2 and the default step of 0.02, the loop runs
        // 125 to 600 frames: 2.5 seconds at least, 12 at most. The do-while runs one frame even if
        // nothing is busy.
        float start = Engine.time;
        do
            Engine.Frame();
        while (!Engine.quit && (Engine.time - start < wait + 0.5f || Engine.Busy) && Engine.time - start < wait + 10);
    }

    /// <summary>
    /// Only active objects that carry a Selectable are searched, and the first whose object name or
    /// label matches without regard to case wins; when none does, the result is null.
    /// </summary>
    static Selectable Element(string name) => Engine.Objects.Where(g => g.activeInHierarchy && g.GetComponent<Selectable>() != null)
        .FirstOrDefault(g => string.Equals(g.name, name, StringComparison.OrdinalIgnoreCase) || string.Equals(Label(g), name, StringComparison.OrdinalIgnoreCase))
        ?.GetComponent<Selectable>();

    /// <summary>
    /// A control whose first child has a Text shows that text, as the Play button shows PLAY;
    /// otherwise the object's name is its label.
    /// </summary>
    static string Label(GameObject g) => g.transform.childCount > 0 && g.transform.GetChild(0).GetComponent<Text>() is Text t ? t.text : g.name;

    /// <summary>
    /// The screen is built in order: the scene number, the board for a level scene, one line for
    /// each active object that has a UI part, the enabled camera effects, the title shape count,
    /// the music, and the sounds played since the last print.
    /// </summary>
    static void Print()
    {
        var screen = new StringBuilder();
        int scene = SceneManager.GetActiveScene().buildIndex;
        screen.AppendLine($"== scene {scene}");
        // Only level build indices, from 2 to 1 + map count, have a board.
        if (scene >= 2 && scene < 2 + maps.Count)
            Board(screen, maps[scene - 2]);
        foreach (GameObject g in Engine.Objects.Where(g => g.activeInHierarchy))
        {
            var parts = new List<string>();
            if (g.GetComponent<Button>() is Button b)
                parts.Add($"[{Label(g)}]" + (b.interactable ? "" : " locked") + (b.isSelected ? " selected" : ""));
            if (g.GetComponent<Toggle>() is Toggle t)
                parts.Add($"{g.name}: {(t.isOn ? "on" : "off")}");
            if (g.GetComponent<Slider>() is Slider s)
                parts.Add($"{g.name}: {s.value:0}");
            if (g.GetComponent<Dropdown>() is Dropdown d)
                parts.Add($"{g.name}: {(d.value < d.options.Count ? d.options[d.value] : "")}");
            // A Text under a button is left out, since the button's line already shows it as its
            // label.
            if (g.GetComponent<Text>() is Text text && g.transform.parent?.GetComponent<Button>() == null)
                parts.Add($"{g.name}: {text.text}");
            if (g.GetComponent<RectTransform>() is RectTransform r)
                parts.Add($"{g.name} x={r.anchoredPosition.x:0} y={r.anchoredPosition.y:0}");
            int depth = 0;
            // Each parent adds two spaces of indent, so a settings control under its panel is
            // printed two spaces in.
            for (Transform p = g.transform.parent; p != null; p = p.parent)
                depth++;
            if (parts.Count > 0)
                screen.AppendLine(new string(' ', 2 * depth) + string.Join("  ", parts.Distinct()));
        }
        // Every scene builder calls Common first, and Common makes the camera tagged MainCamera,
        // so this lookup finds one in every scene.
        GameObject camera = GameObject.FindGameObjectWithTag("MainCamera");
        screen.AppendLine("effects:" + string.Concat(camera.GetComponentsInChildren<MonoBehaviour>().Where(e => e.enabled).Select(e => " " + e.GetType().Name)));
        // Prefabs are taken out of Engine.Objects by MakeAsset, so only copies made in the scene
        // are counted.
        int shapeCount = Engine.Objects.Count(g => g.name.EndsWith(" shape"));
        if (shapeCount > 0)
            screen.AppendLine($"title shapes: {shapeCount}");
        AudioSource music = GameManager.instance.audioManager.musicSource;
        screen.AppendLine($"music: {music.clip?.name} at {music.volume:0.00}");
        if (AudioSource.played.Count > 0)
            screen.AppendLine("sounds: " + string.Join(", ", AudioSource.played));
        // Clearing here means each screen lists only the sounds since the previous print.
        AudioSource.played.Clear();
        Console.Write(screen);
    }

    /// <summary>Drawn so that the arrow keys move the player the way they point while invert movement is off: up is +x, right is -z.</summary>
    static void Board(StringBuilder screen, string[] map)
    {
        // The board is as wide as the longest line, matching the columns used by Level.
        int rows = map.Length, cols = map.Max(l => l.Length);
        var cells = new char[rows, cols];
        // When several objects share a cell, the character later in this string wins: a player on
        // a floor tile shows P, and a peg on a floor shows its letter. An empty cell holds '\0',
        // which is not in the string, so anything placed beats it.
        const string ranks = " .#OCSNXP";
        foreach (GameObject g in Engine.Objects.Where(g => g.activeInHierarchy))
        {
            Vector3 p = g.transform.position;
            // This inverts Level's placement. With 5 rows and 7 columns, x = 4 maps to row 0, and
            // z = 6 maps to column 0.
            int r = rows - 1 - (int)Math.Round(p.x), c = cols - 1 - (int)Math.Round(p.z);
            char ch = g.GetComponent<PitTrigger>() != null ? 'O' : g.tag == "Floor" ? '.' : g.name == "Block" ? '#'
                : g.GetComponent<PegController>() is PegController peg ? "CSNX"[(int)peg.type] : g.tag == "Player" ? 'P' : ' ';
            // Only heights from -0.6 to 2.6 are drawn, from floor level at y 0 to pegs and the
            // player at y 1; an object that has fallen below that band drops off the board.
            if (r >= 0 && r < rows && c >= 0 && c < cols && p.y > -0.6f && p.y < 2.6f && ranks.IndexOf(ch) > ranks.IndexOf(cells[r, c]))
                cells[r, c] = ch;
        }
        // Each column header is the last digit of its z value, so the columns read from z = cols -
        // 1 down to 0.
        screen.AppendLine("   z " + string.Concat(Enumerable.Range(0, cols).Select(c => (cols - 1 - c) % 10)));
        for (int r = 0; r < rows; r++)
            screen.AppendLine($"x{rows - 1 - r,3} " + string.Concat(Enumerable.Range(0, cols).Select(c => cells[r, c] == '\0' ? ' ' : cells[r, c])));
        // Every level scene makes an object tagged PegSpawner, so this lookup finds one whenever a
        // board is drawn.
        PegSpawner spawner = GameObject.FindGameObjectWithTag("PegSpawner").GetComponent<PegSpawner>();
        if (spawner.spawnerActive)
            screen.AppendLine($"peg spawner at x={spawner.transform.position.x} z={spawner.transform.position.z}: {spawner.previews[spawner.curPegId].name}");
    }

    static AudioClip[] Clips(params string[] names) => names.Select(n => new AudioClip(n)).ToArray();

    /// <summary>
    /// Setting the parent through SetParent keeps the object's world position.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        if (parent != null)
            g.transform.SetParent(parent.transform);
        return g;
    }

    /// <summary>
    /// The height sets the collider size: 1 for a floor tile at y 0, and 2 for a block at y 1.
    /// </summary>
    static GameObject Piece(string name, string tag, float y, float height)
    {
        GameObject g = Make(name, null, tag);
        g.transform.position = new Vector3(0, y, 0);
        g.AddComponent<BoxCollider>().size = new Vector3(1, height, 1);
        return Engine.MakeAsset(g);
    }

    /// <summary>The prefabs, made once: they stand outside every scene and are copied by Instantiate.</summary>
    static void MakePrefabs()
    {
        floorTile = Piece("Floor", "Floor", 0, 1);
        solidBlock = Piece("Block", "Untagged", 1, 2);
        // Each peg prefab is a holder with DropIn, and the moving part is a child tagged Peg that
        // holds the controller, sounds and collider; the holder starts at y 1.
        pegs = types.Select(type =>
        {
            GameObject holder = Make(type.ToString());
            holder.AddComponent<DropIn>().drop = true;
            GameObject peg = Make(type + " peg", holder, "Peg");
            PegController controller = peg.AddComponent<PegController>();
            controller.type = type;
            controller.sfx_move = Clips("peg slide");
            controller.sfx_land = Clips("peg land");
            controller.sfx_goodCombo = Clips("match");
            controller.sfx_badCombo = Clips("mismatch");
            peg.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
            peg.AddComponent<MeshRenderer>();
            peg.AddComponent<AudioSource>();
            holder.transform.position = new Vector3(0, 1, 0);
            return Engine.MakeAsset(holder);
        }).ToArray();
        shapes = types.Select(type => Engine.MakeAsset(Make(type + " shape"))).ToArray();

        levelButton = Make("Level Button");
        Button button = levelButton.AddComponent<Button>();
        levelButton.AddComponent<Image>();
        // The button names its handler on the LevelButtonController by a string; the copies made
        // from this prefab get their own controller through Engine.Copy.
        button.target = levelButton.AddComponent<LevelButtonController>();
        button.handler = "GoToLevel";
        Make("Label", levelButton).AddComponent<Text>();
        Make("Picture", levelButton).AddComponent<Image>();
        Engine.MakeAsset(levelButton);

        gameManager = Make("GameManager");
        GameManager manager = gameManager.AddComponent<GameManager>();
        AudioManager audio = manager.audioManager = gameManager.AddComponent<AudioManager>();
        audio.sfxSource = gameManager.AddComponent<AudioSource>();
        audio.musicSource = gameManager.AddComponent<AudioSource>();
        audio.mainTheme = new AudioClip("main theme");
        audio.bgms = Clips("level track 1", "level track 2");
        ParticleManager particles = manager.particleManager = gameManager.AddComponent<ParticleManager>();
        particles.pegBreak = types.Select(type => Engine.MakeAsset(Make(type + " break"))).ToArray();
        particles.smokePuff = Engine.MakeAsset(Make("smoke puff"));
        particles.dropIn = Engine.MakeAsset(Make("drop in dust"));
        particles.spawnPeg = Engine.MakeAsset(Make("spawn sparkle"));
        particles.blastOff = Engine.MakeAsset(Make("blast off smoke"));
        manager.levelSuccessSfx = Clips("level cleared");
        manager.levelFailureSfx = Clips("level failed");
        manager.floorTile = floorTile;
        manager.solidBlock = solidBlock;
        // One level entry per map, with the image named from 1 ("level 1" for id 0); only the
        // first starts with active set.
        manager.levelData = maps.Select((m, i) => new GameManager.LevelData { id = i, image = "level " + (i + 1), active = i == 0 }).ToList();
        // The GameManager lives outside every scene as a prefab, and each scene's Loader is handed
        // this prefab.
        Engine.MakeAsset(gameManager);
    }

    /// <summary>What every scene holds first: the Loader with the GameManager prefab, and the main camera with its effects.</summary>
    static void Common(bool menu)
    {
        Loader loader = Make("Loader").AddComponent<Loader>();
        loader.gameManager = gameManager;
        // menu is true for the title, level select and credits, and false for level scenes.
        loader.menu = menu;
        GameObject camera = Make("Main Camera", null, "MainCamera");
        camera.AddComponent<Camera>();
        // These three camera effects are the ones that Print lists when they are enabled.
        camera.AddComponent<Bloom>();
        camera.AddComponent<ScreenSpaceAmbientOcclusion>();
        camera.AddComponent<CreaseShading>();
    }

    static T Wire<T>(T control, MonoBehaviour target, string handler) where T : Selectable
    {
        control.target = target;
        control.handler = handler;
        return control;
    }

    static Button AddButton(string name, MonoBehaviour target, string handler, GameObject parent = null) =>
        Wire(Make(name, parent).AddComponent<Button>(), target, handler);

    /// <summary>
    /// The control and its script share one object, and the handler is named on that script.
    /// </summary>
    static GameObject AddControl<TControl, TScript>(string name, string handler, GameObject parent) where TControl : Selectable, new() where TScript : MonoBehaviour, new()
    {
        GameObject g = Make(name, parent);
        Wire(g.AddComponent<TControl>(), g.AddComponent<TScript>(), handler);
        return g;
    }

    static Text AddText(string name, string text, GameObject parent = null)
    {
        Text t = Make(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static RectTransform Panel(string name, float x)
    {
        RectTransform panel = Make(name).AddComponent<RectTransform>();
        panel.anchoredPosition = new Vector2(x, 0);
        return panel;
    }

    static void Title()
    {
        Common(true);
        Text heading = AddText("Heading", "PUSH THE PEGS");
        heading.gameObject.AddComponent<RectTransform>();
        MoveUIFrom slide = heading.gameObject.AddComponent<MoveUIFrom>();
        slide.moveFrom = new Vector2(0, 400);
        slide.time = 1;

        TitleMenuController menu = Make("Title Menu").AddComponent<TitleMenuController>();
        menu.playButton = AddButton("Play", menu, "PlayGame").gameObject;
        // This child label lets press and Print reach the Play button as PLAY as well as Play; the
        // other title buttons have no child, so their names serve as labels.
        AddText("Label", "PLAY", menu.playButton);
        AddButton("Level Select", menu, "LevelSelect");
        AddButton("Settings", menu, "Settings");
        AddButton("Controls", menu, "Controls");
        AddButton("Quit", menu, "QuitGame");

        RectTransform settings = Panel("Settings Panel", -425);
        SettingsPanelController settingsPanel = settings.gameObject.AddComponent<SettingsPanelController>();
        settingsPanel.time = 0.5f;
        menu.settingsPanel = settings.gameObject;
        GameObject music = AddControl<Slider, MusicVolumeController>("Music", "SetBgmVolume", settings.gameObject);
        music.GetComponent<MusicVolumeController>().bgmVolumeDisplay = AddText("Music Value", "", settings.gameObject).gameObject;
        AddControl<Dropdown, QualityDropdownController>("Quality", "ChangeQuality", settings.gameObject);
        AddControl<Toggle, BloomSettingController>("Bloom", "ChangeBloomSetting", settings.gameObject);
        AddControl<Toggle, SSAOSettingController>("SSAO", "ChangeSsaoSetting", settings.gameObject);
        AddControl<Toggle, CreaseShadingController>("Crease Shading", "ChangeCreaseSetting", settings.gameObject);
        AddControl<Toggle, InvertMovementController>("Invert Movement", "ChangeInvertSetting", settings.gameObject);
        // Clear Data and the Yes and No buttons all call into the settings panel controller.
        AddButton("Clear Data", settingsPanel, "ConfirmDataClear", settings.gameObject);
        settingsPanel.clearDataPanel = Make("Clear Data Confirm", settings.gameObject);
        AddText("Question", "CLEAR ALL PROGRESS?", settingsPanel.clearDataPanel);
        AddButton("Yes", settingsPanel, "DataClear", settingsPanel.clearDataPanel);
        AddButton("No", settingsPanel, "CancelClear", settingsPanel.clearDataPanel);
        // The confirm panel starts inactive, so Print and press skip it and its buttons until
        // something activates it.
        settingsPanel.clearDataPanel.SetActive(false);

        RectTransform controls = Panel("Controls Panel", -425);
        controls.gameObject.AddComponent<ControlsPanelController>().time = 0.5f;
        AddText("Help", "ARROWS: MOVE AND PUSH, CHOOSE A PEG. SPACE OR CLICK: PLACE IT. ESCAPE: PAUSE.", controls.gameObject);
        menu.controlsPanel = controls.gameObject;

        Make("Version").AddComponent<Text>().gameObject.AddComponent<VersionLabel>();
        TitlePegsSpawner spawner = Make("Title Shapes").AddComponent<TitlePegsSpawner>();
        spawner.shapes = shapes;
        spawner.wait = 3;
        // Title shapes are placed within -6 to 6 on both x and z.
        spawner.xMin = spawner.zMin = -6;
        spawner.xMax = spawner.zMax = 6;
    }

    static void LevelSelect()
    {
        Common(true);
        LevelMenuController grid = Make("Level Grid").AddComponent<LevelMenuController>();
        grid.buttonPrefab = levelButton;
        AddButton("Back", grid, "Back");
    }

    static void Credits()
    {
        Common(true);
        CreditsContoller credits = Make("Credits").AddComponent<CreditsContoller>();
        AddText("Thanks", "THANKS FOR PLAYING");
        RectTransform names = Panel("Made By", 0);
        names.gameObject.AddComponent<Text>().text = "MADE BY THE PEG TEAM";
        MoveUITo roll = names.gameObject.AddComponent<MoveUITo>();
        roll.moveTo = new Vector2(0, 300);
        roll.time = 1;
        // Roll Credits calls Move on the MoveUITo, which takes the text toward (0, 300).
        AddButton("Roll Credits", roll, "Move");
        AddButton("Main Menu", credits, "MainMenu");
        AddButton("Quit", credits, "Quit");
    }

    /// <summary>One cell a character: # solid block, . floor, O pit, P player, C cube, S sphere, N cone, X cross; a map row runs down in x, a column left in z.</summary>
    static void Level(string[] map)
    {
        Common(false);
        GameObject world = Make("WORLD");
        world.AddComponent<World>().worldMove = Clips("world slide");
        world.AddComponent<AudioSource>();
        GameObject pegHolder = Make("PEGS");
        // The longest row sets the z range, so shorter rows are flush with the higher z values and
        // match Board's columns.
        int cols = map.Max(l => l.Length);
        for (int r = 0; r < map.Length; r++)
            for (int c = 0; c < map[r].Length; c++)
            {
                char ch = map[r][c];
                // A cell's x counts up from the bottom row, and its z counts up from the last
                // column; with 3 rows and 5 columns, the character at row 0, column 0 sits at x 2,
                // z 4.
                var cell = new Vector3(map.Length - 1 - r, 0, cols - 1 - c);
                var above = new Vector3(cell.x, 1, cell.z);
                // A space makes nothing, not even a floor, so that cell is a gap.
                if (ch == ' ')
                    continue;
                // A solid block stands on its own at y 1, with no floor tile under it.
                if (ch == '#')
                    UnityEngine.Object.Instantiate(solidBlock, above, Quaternion.identity).transform.SetParent(world.transform);
                else if (ch == 'O')
                {
                    GameObject pit = Make("Pit", world);
                    pit.transform.position = cell;
                    // The pit is a trigger at floor height and replaces the floor tile in its
                    // cell.
                    pit.AddComponent<BoxCollider>().isTrigger = true;
                    pit.AddComponent<AudioSource>();
                    pit.AddComponent<PitTrigger>().sfx_fall = Clips("fall");
                }
                else
                    UnityEngine.Object.Instantiate(floorTile, cell, Quaternion.identity).transform.SetParent(world.transform);
                // The letter's index picks the peg prefab, so C, S, N and X must follow the order
                // of the Type enum.
                int type = "CSNX".IndexOf(ch);
                if (type >= 0)
                    UnityEngine.Object.Instantiate(pegs[type], above, Quaternion.identity).transform.SetParent(pegHolder.transform);
                if (ch == 'P')
                {
                    GameObject player = Make("Player", null, "Player");
                    player.transform.position = above;
                    player.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
                    PlayerController controller = player.AddComponent<PlayerController>();
                    controller.sfx_playerMove = Clips("step");
                    controller.sfx_playerCollision = Clips("bump");
                    controller.sfx_playerFall = Clips("player drop");
                    controller.sfx_playerLand = Clips("player land");
                    controller.sfx_playerBlastOff = Clips("blast off");
                }
            }

        GameObject spawnerObject = Make("PegSpawner", null, "PegSpawner");
        spawnerObject.transform.position = new Vector3(0, 1, 0);
        spawnerObject.AddComponent<AudioSource>();
        PegSpawner spawner = spawnerObject.AddComponent<PegSpawner>();
        spawner.sfx_spawn = Clips("spawn");
        spawner.pegs = pegs;
        // One hidden preview per peg type, in enum order; Board names the preview selected by the
        // spawner's curPegId.
        spawner.previews = types.Select(type => Make(type + " preview", spawnerObject)).ToArray();
        foreach (GameObject preview in spawner.previews)
            preview.SetActive(false);

        Make("Score").AddComponent<Text>().gameObject.AddComponent<ScoreDisplayUI>();
        Make("Moves").AddComponent<Text>().gameObject.AddComponent<MovesDisplayUI>();
        Make("GUI Events").AddComponent<GUIEvents>();
        // The pause screen is found by its PauseScreen tag, and its buttons are its children.
        GameObject pause = Make("Pause Screen", null, "PauseScreen");
        pause.AddComponent<CanvasRenderer>();
        PauseScreenController pauseScreen = pause.AddComponent<PauseScreenController>();
        AddButton("Restart", pauseScreen, "Restart", pause);
        AddButton("Level Select", pauseScreen, "LevelSelect", pause);
        AddButton("Quit", pauseScreen, "QuitGame", pause);
    }
}
