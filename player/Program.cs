// The host's part of the game: builds scene "01" in code, runs the frames through the engine
// stand-in and turns typed lines into the player's clicks. Art is blank placeholders.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Builds the scene, runs the frame loop and turns typed commands into actions; every command ends
/// with one Engine.Step, so the game only moves on when input arrives.
/// </summary>
public static class Program
{
    /// <summary>
    /// Seconds per frame handed to Engine.Step, so Time.deltaTime is one thirtieth of a second on
    /// every step.
    /// </summary>
    public const float Frame = 1f / 30;
    /// <summary>
    /// Set by the Application.quitting handler, as when the game calls Application.Quit, and
    /// checked by Run before it reads each line.
    /// </summary>
    public static bool quit;

    /// <summary>
    /// Runs before Main. The builder for "01" must be in Engine.buildList before Start's first
    /// step, because that step calls buildList[scene], which throws for a missing key.
    /// </summary>
    static Program()
    {
        Application.quitting += () => quit = true;
        Engine.buildList["01"] = BuildScene;
    }

    public static void Main() => Run(Console.In);

    /// <summary>
    /// Takes any TextReader, so a script of commands can stand in for the console; a null from
    /// ReadLine or a quit ends the loop.
    /// </summary>
    public static void Run(TextReader input)
    {
        Start();
        string line;
        while (!quit && (line = input.ReadLine()) != null)
        {
            Do(line);
        }
    }

    /// <summary>Loads scene "01".</summary>
    public static void Start()
    {
        // Cleared so that Start can run again after an earlier quit.
        quit = false;
        // Only records the scene name. The Engine.Step below destroys every object, runs
        // BuildScene and wakes the new behaviours at the end of that frame.
        SceneManager.LoadScene("01");
        Engine.Step(Frame);
    }

    /// <summary>One action, then one frame; wait runs frames for that long.</summary>
    public static void Do(string line)
    {
        // Splits at the first space only, so the rest keeps its spaces: "click 4 0" gives "click"
        // and "4 0".
        string[] words = line.Trim().Split(' ', 2);
        // With an empty rest, "wait" and "click" throw from float.Parse or the index, and the
        // catch below prints the error.
        string rest = words.Length > 1 ? words[1] : "";
        try
        {
            // An unknown or empty command does nothing, yet the frame below still runs.
            switch (words[0])
            {
                case "type":
                    // Writes the field's text directly; nothing else is told of the change.
                    TitleScreen.instance.inputField.text = rest;
                    break;
                case "press":
                    // Looks only at buttons on active objects, in creation order, and takes the
                    // first with that name. Peep buttons are named by type, so "press
                    // PeepSpeedChanger" finds Speedy's button and "press Peep" the Intern's.
                    Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == rest);
                    if (button)
                    {
                        button.onClick();
                    }
                    else
                    {
                        Console.WriteLine("no active button " + rest);
                    }
                    break;
                case "click":
                    string[] xy = rest.Split(' ');
                    // The top-down camera maps the point straight to world x and y, so "click 4 0"
                    // aims at the node at (4, 0). The press is seen only during the Step at the
                    // end of this command, which then clears it.
                    Engine.Click(new Vector3(float.Parse(xy[0]), float.Parse(xy[1]), 0));
                    break;
                case "wait":
                    // Steps while more than a frame is left, then the Step below adds one more:
                    // "wait 0.05" runs one frame here (0.0167 is then left) and one below, two in
                    // all, while "wait 0" runs only the one below.
                    for (float t = float.Parse(rest); t > Frame; t -= Frame)
                    {
                        Engine.Step(Frame);
                    }
                    break;
                case "look":
                    Look();
                    break;
            }
        }
        catch (Exception e)
        {
            // Any exception from an action is printed by type and message, and the loop goes on.
            Console.WriteLine(e.GetType().Name + ": " + e.Message);
        }
        // Runs after errors too, so each command moves time on by at least one frame.
        Engine.Step(Frame);
    }

    /// <summary>
    /// Prints a line for every Transform on an active object, with details of the game components
    /// it carries; inactive prefabs and levels that are not loaded do not appear.
    /// </summary>
    static void Look()
    {
        foreach (Transform t in Object.FindObjectsOfType<Transform>())
        {
            Text text = t.GetComponent<Text>();
            InputField field = t.GetComponent<InputField>();
            Image image = t.GetComponent<Image>();
            Node node = t.GetComponent<Node>();
            Packet packet = t.GetComponent<Packet>();
            // Object's bool conversion leaves each part empty when that component is missing.
            Console.WriteLine(t.name + " " + t.position
                + (text ? " text '" + text.text + "'" : "")
                + (field ? " input '" + field.text + "'" : "")
                + (image ? " sprite " + (image.sprite ? image.sprite.name : "none") + " fill " + image.fillAmount : "")
                + (node ? " peep " + (node.peep ? node.peep.peepName : "none") + " heat " + node.heat : "")
                + (packet ? " mojo " + packet.mojo + " heat " + packet.heat + " speed " + packet.speed : ""));
        }
    }

    /// <summary>
    /// Runs from Engine.Step after all old objects are destroyed, so everything in scene "01" is
    /// created here; in that same step, behaviours on active objects get Awake, OnEnable and Start.
    /// </summary>
    static void BuildScene()
    {
        // At z = -10, so rays from the camera run along +z through the nodes at z = 0.
        Make<Camera>("Camera", null, 0, 0, -10);

        AudioControl audio = Make<AudioControl>("AudioControl", null);
        audio.audioSource = audio.gameObject.AddComponent<AudioSource>();
        // FireSFX finds clips by name, so these names are the ones the scripts must ask for.
        audio.sfx = new[] { "place", "fizzle", "click", "cracka", "musictrans" }.Select(Clip).ToArray();

        MusicController music = Make<MusicController>("MusicController", null);
        // The intro source sits on its own child object under the music controller.
        music.introSource = Make<AudioSource>("Intro", music);
        music.introSource.clip = Clip("intro");

        TitleScreen title = Make<TitleScreen>("TitleScreen", null);
        title.audioSource = title.gameObject.AddComponent<AudioSource>();
        title.audioSource.clip = Clip("title");
        Transform screen = Make<Transform>("Title", title);
        title.screenRoot = screen.gameObject;
        title.inputField = Make<InputField>("LevelInput", screen);
        Wire("GO", screen, title.ClickedGO);
        Wire("Credits", screen, title.ClickedCredits);
        Wire("Quit", screen, title.ClickedQuit);
        title.creditsScreen = Make<Transform>("CreditsScreen", title).gameObject;

        VictoryScreen victory = Make<VictoryScreen>("VictoryScreen", null);
        victory.victoryRoot = Make<Transform>("Victory", victory).gameObject;

        DialogueBar dialogue = Make<DialogueBar>("DialogueBar", null);
        dialogue.barRoot = Make<Transform>("Bar", dialogue).gameObject;
        dialogue.dialogueImage = Make<Image>("Speech", dialogue.barRoot.transform);
        dialogue.portraitImage = Make<Image>("Portrait", dialogue.barRoot.transform);

        MojoProgress mojo = Make<MojoProgress>("MojoProgress", null);
        mojo.root = Make<Transform>("MojoBar", mojo).gameObject;
        mojo.fill = Make<Image>("MojoFill", mojo.root.transform);
        // Image starts with fillAmount 1, so the bar is emptied here.
        mojo.fill.fillAmount = 0;
        // Overrides the default of 20: victory shows once 40 mojo in total has reached an end
        // point.
        mojo.mojoToWin = 40;

        // An inactive template, handed to StartPoint and the Copycat as packetRef; Instantiate
        // copies its fields, these values among them.
        Packet packet = Prefab<Packet>("Packet");
        packet.mojo = 1;
        packet.heat = 1;
        packet.speed = 2;
        Lifetime fx = Prefab<Lifetime>("Effect");
        fx.lifeTime = 1;
        fx.gameObject.AddComponent<Rotator>().rotationSpeed = new Vector3(0, 0, 180);

        PeepPlacer placer = Make<PeepPlacer>("PeepPlacer", null);
        // At (-100, -100), well away from both levels' nodes.
        placer.offScreenPosition = Make<Transform>("OffScreen", placer, -100, -100);
        // Making it with RectTransform gives the object a RectTransform as its transform, and the
        // Text added next shares that object.
        placer.bottomTextRoot = Make<RectTransform>("BottomText", placer);
        placer.bottomTextBar = placer.bottomTextRoot.gameObject.AddComponent<Text>();
        placer.peepPlacementSidebarUI = Make<RectTransform>("Sidebar", placer);
        PeepHeatAndValueChanger heater = MakePeep<PeepHeatAndValueChanger>("Heater", "More mojo, more heat");
        heater.extraValue = 1;
        heater.extraHeat = 1;
        PeepPacketDuplicator copycat = MakePeep<PeepPacketDuplicator>("Copycat", "Copies packets");
        copycat.packetRef = packet.gameObject;
        PeepSpeedChanger speedy = MakePeep<PeepSpeedChanger>("Speedy", "Twice as fast");
        speedy.speedScalar = 2;
        PeepValueIncreaserHeatSpreader booster = MakePeep<PeepValueIncreaserHeatSpreader>("Booster", "More mojo, heats neighbours");
        booster.fxRef = fx.gameObject;
        PeepWipesOutAndCoolsDown cooler = MakePeep<PeepWipesOutAndCoolsDown>("Cooler", "Cools the rest");
        cooler.fxRef = fx.gameObject;
        // Intern is a plain Peep. Each of the six peeps gets a sidebar button named after its
        // type.
        foreach (Peep peep in new[] { MakePeep<Peep>("Intern", "Does nothing"), heater, copycat, speedy, booster, cooler })
        {
            // The null handler is replaced below by the button's ClickButton, which exists only
            // once the PeepPlaceButton has been added.
            PeepPlaceButton button = Wire(peep.GetType().Name, placer.peepPlacementSidebarUI, null).AddComponent<PeepPlaceButton>();
            button.peepRef = peep;
            button.buttonImage = button.gameObject.AddComponent<Image>();
            button.label = button.gameObject.AddComponent<Text>();
            button.GetComponent<Button>().onClick = button.ClickButton;
        }
        placer.beginGameButton = Wire("Begin", placer.peepPlacementSidebarUI, placer.DonePlacingBeginGame);
        // Hidden at first, so "press Begin" finds it only once something activates it again.
        placer.beginGameButton.SetActive(false);

        NodeManager manager = Make<NodeManager>("NodeManager", null);
        // NodeManager.LoadLevel(n) activates levels[n - 1]. Level 1 is eight nodes in a row along
        // y = 0, linked one way 0 > 1 > ... > 7. Level 2 has five nodes: Node 1 splits to Nodes 2
        // and 3, which link both ways, and both lead to End.
        manager.levels = new[]
        {
            Level(manager, "Level 1", packet, new[] { 0f, 0, 2, 0, 4, 0, 6, 0, 8, 0, 10, 0, 12, 0, 14, 0 },
                0, 1, 1, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7),
            Level(manager, "Level 2", packet, new[] { 0f, 4, 2, 4, 4, 6, 4, 2, 6, 4 },
                0, 1, 1, 2, 1, 3, 2, 3, 3, 2, 2, 4, 3, 4),
        };
    }

    /// <summary>Nodes at x, y pairs, the first the start and the last the end, linked from, to pairs.</summary>
    static GameObject Level(NodeManager manager, string name, Packet packet, float[] at, params int[] links)
    {
        Transform root = Make<Transform>(name, manager);
        // An odd trailing coordinate is ignored; 16 values give 8 nodes.
        Node[] nodes = new Node[at.Length / 2];
        for (int i = 0; i < nodes.Length; i++)
        {
            nodes[i] = Make<Node>(i == 0 ? "Start" : i == nodes.Length - 1 ? "End" : "Node " + i, root, at[2 * i], at[2 * i + 1]);
            // The "Node" layer gets a number on first use and the same number after that, so a
            // raycast with that layer's mask can find these colliders.
            nodes[i].gameObject.layer = LayerMask.NameToLayer("Node");
            nodes[i].gameObject.AddComponent<SphereCollider>();
            // The placement root sits 0.5 above its node: under a node at (4, 0) its world
            // position is (4, 0.5).
            nodes[i].peepPlacementRoot = Make<Transform>("PeepRoot", nodes[i], 0, 0.5f);
        }
        for (int i = 0; i < links.Length; i += 2)
        {
            // Named like "Start > Node 1" and made a child of the node it leaves; an index past
            // the node count throws IndexOutOfRangeException.
            NodeConnection link = Make<NodeConnection>(nodes[links[i]].name + " > " + nodes[links[i + 1]].name, nodes[links[i]]);
            link.destination = nodes[links[i + 1]];
            link.activeLine = Make<Transform>("Line", link).gameObject;
            link.activeLine.SetActive(false);
            // Only the node it leaves lists the link, so packets travel it one way;
            // Node.OnPacketReceived chooses among these neighbours.
            nodes[links[i]].neighbours.Add(link);
        }
        nodes[0].isAStartPoint = true;
        // FindGameObjectWithTag returns only active objects, so it finds the start of the loaded
        // level alone.
        nodes[0].gameObject.tag = "NodeStart";
        nodes[0].gameObject.AddComponent<StartPoint>().packetRef = packet.gameObject;
        // At an end point, Node.OnPacketReceived adds the packet's mojo and destroys it instead of
        // passing it on.
        nodes[nodes.Length - 1].isAnEndPoint = true;
        // Inactive until LoadLevel, so its behaviours are neither woken nor updated before then.
        root.gameObject.SetActive(false);
        return root.gameObject;
    }

    /// <summary>
    /// Creates an object holding one T, under parent or at the root, and returns that T; when T is
    /// Transform or RectTransform, the result is the object's own transform.
    /// </summary>
    static T Make<T>(string name, Component parent, float x = 0, float y = 0, float z = 0) where T : Component
    {
        GameObject go = new GameObject(name, typeof(T));
        // SetParent keeps the world position, so the local position is set afterwards to place the
        // object relative to its parent.
        go.transform.SetParent(parent ? parent.transform : null);
        go.transform.localPosition = new Vector3(x, y, z);
        return go.GetComponent<T>();
    }

    /// <summary>Prefabs stay inactive, so they never run.</summary>
    static T Prefab<T>(string name) where T : Component
    {
        // Being inactive, Look and "press" skip it as well.
        T prefab = Make<T>(name, null);
        prefab.gameObject.SetActive(false);
        return prefab;
    }

    static GameObject Wire(string name, Component parent, Action onClick)
    {
        Button button = Make<Button>(name, parent);
        button.onClick = onClick;
        return button.gameObject;
    }

    static T MakePeep<T>(string name, string description) where T : Peep
    {
        // Each peep is an inactive prefab, and its peepName matches its object name.
        T peep = Prefab<T>(name);
        peep.peepName = name;
        peep.description = description;
        // Placeholder names follow the peep, as in "Speedy icon", which Look prints as the sprite.
        peep.icon = Art(name + " icon");
        peep.descriptionIcon = Art(name + " description");
        peep.placedDialogueSprite = Art(name + " placed");
        peep.specialDialogueSprite = Art(name + " special");
        peep.fizzleSprite = Art(name + " fizzle");
        peep.bigPortrait = Art(name + " portrait");
        peep.enterSpeechSFX = Clip(name + " hello");
        peep.fizzleSFX = Clip(name + " fizzle");
        peep.specialSFX = Clip(name + " special");
        peep.audioSource = peep.gameObject.AddComponent<AudioSource>();
        return peep;
    }

    static Sprite Art(string name) => new Sprite { name = name };

    /// <summary>
    /// AudioSource prints this name when it plays, so sounds show as "sound: click".
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name };
}
