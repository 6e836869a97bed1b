/*
 * Runs the game's scripts from typed commands: Main loads the menu, then hands each line of
 * standard input to Play until input ends or a script calls Application.Quit. Play turns a line
 * into engine frames of 0.02 s (a wait, a contact, a button press, held keys, a click or a wheel
 * step), or it prints the state of the scene or of one object. The static constructor sets the
 * scene list and hooks Build to the scene-loaded event. So every load, whether from Load or from a
 * script, is followed by Build making that scene's objects and filling their scripts' fields,
 * directly or through Set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

// Does the engine's part: builds each scene's objects and plays typed lines as frames.
public static class Game
{
    /// <summary>
    /// Every simulated frame lasts this long, so "wait 1" runs Math.Round(1 / 0.02) = 50 frames.
    /// </summary>
    const float frame = 0.02f;
    static readonly Dictionary<string, KeyCode> keys = new Dictionary<string, KeyCode>
    { ["q"] = KeyCode.Q, ["d"] = KeyCode.D, ["space"] = KeyCode.Space, ["esc"] = KeyCode.Escape };

    static Game()
    {
        // This order gives the build indexes: Menu 0, Generique 1, SceneOption 2, Level 3.
        SceneManager.SetBuildScenes("Menu", "Generique", "SceneOption", "Level");
        // Build runs from the scene manager's Finish at a frame's end, after every old object has
        // been flagged destroyed; the old objects stay listed beside the new ones until that
        // frame's clean-up removes them.
        SceneManager.sceneLoaded += Build;
    }

    public static void Main()
    {
        Load("Menu");
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            Play(line);
    }

    public static void Load(string scene)
    {
        // LoadScene only queues the scene; this zero-second frame ends in Finish, which builds it,
        // and the new objects get Start on the next frame.
        SceneManager.LoadScene(scene);
        Engine.Frame(0);
    }

    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);

    public static void Play(string line)
    {
        // A blank line gives no words and a null verb; All is then true for the empty set, so the
        // line plays one frame with no key, click or wheel.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var verb = words.FirstOrDefault();
        // Find returns the first listed object with a name, so among clones the oldest wins. Touch
        // and part need both objects, and press needs a Button on the first; a press whose button
        // is inactive when the frame's event slot runs does nothing, but the frame is still
        // played.
        GameObject a = words.Length > 1 ? Find(words[1]) : null, b = words.Length > 2 ? Find(words[2]) : null;
        // The invariant culture reads "4.9" the same in any locale: 4.9 / 0.02 rounds to 245
        // frames, a negative time gives none, and every such frame holds no key.
        if (verb == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
            for (int i = 0; i < Math.Round(seconds / frame); i++) Engine.Frame(frame);
        else if ((verb == "touch" || verb == "part") && words.Length == 3 && a != null && b != null)
            Engine.Frame(frame, () => Engine.Touch(a, b, verb == "touch"));
        else if (verb == "press" && words.Length == 2 && a?.GetComponent<Button>() != null)
            Engine.Frame(frame, () => { if (a.activeInHierarchy) a.GetComponent<Button>().onClick.Invoke(); });
        else if (verb == "show" && words.Length == 1)
        {
            Console.WriteLine($"{SceneManager.GetActiveScene().name} timeScale={Time.timeScale} cursor={(Cursor.visible ? "visible" : "hidden")} {Cursor.lockState}");
            foreach (var o in Engine.objects.Where(o => o.activeInHierarchy)) Console.WriteLine($"  {o.name} {o.transform.position}");
        }
        else if (verb == "show" && words.Length == 2 && a != null)
        {
            var color = a.GetComponent<SpriteRenderer>()?.color ?? a.GetComponent<Image>()?.color;
            Console.WriteLine($"{a.name} {a.transform.position} active={a.activeInHierarchy} color={color}");
            // Skip(1) leaves out the Transform, which the GameObject constructor adds first; only
            // public fields are listed, each formatted by Text.
            foreach (var c in a.GetComponents<Component>().Skip(1))
                Console.WriteLine($"  {c.GetType().Name}: " + string.Join(" ", c.GetType().GetFields().Select(f => f.Name + "=" + Text(f.GetValue(c)))));
        }
        else if (words.All(w => keys.ContainsKey(w) || w == "click" || w == "wheel+" || w == "wheel-"))
            Engine.Frame(frame, null, words.Contains("click"), words.Contains("wheel+") ? 0.1f : words.Contains("wheel-") ? -0.1f : 0,
                words.Where(keys.ContainsKey).Select(w => keys[w]).ToArray());
        else
            Console.Error.WriteLine("Not understood: " + line);
    }

    /// <summary>
    /// Collections other than strings print recursively in brackets, so an int array {0, 2} gives
    /// "[0, 2]"; null gives "null".
    /// </summary>
    static string Text(object value) => value is IEnumerable items && !(value is string)
        ? "[" + string.Join(", ", items.Cast<object>().Select(Text)) + "]" : value?.ToString() ?? "null";

    static GameObject Make(string name, string tag = "Untagged", float x = 0, float y = 0, GameObject parent = null, bool active = true)
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.position = new Vector3(x, y, 0);
        o.transform.parent = parent?.transform;
        o.SetActive(active);
        return o;
    }

    /// <summary>
    /// The Collider2D is what Touch passes to the other object's trigger methods; without it they
    /// would get null.
    /// </summary>
    static GameObject Body(string name, string tag = "Untagged", float x = 0, float y = 0, bool active = true)
    {
        var o = Make(name, tag, x, y, active: active);
        o.AddComponent<Collider2D>();
        return o;
    }

    static Button ButtonTo(string name, UnityAction onClick, GameObject parent = null)
    {
        var button = Make(name, parent: parent).AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// Writes a private instance field by name; a wrong name, or a field declared only on a base
    /// class, makes GetField return null, and then this call throws.
    /// </summary>
    static void Set(object script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);

    /// <summary>
    /// The template is inactive, so it neither updates nor takes contacts, while copies made by
    /// Instantiate start active and carry these fields.
    /// </summary>
    static GameObject Bubble(string name, GameObject surface, Action<BulleCollante> kind)
    {
        var o = Body(name, active: false);
        o.AddComponent<Rigidbody2D>();
        var bubble = o.AddComponent<BulleCollante>();
        bubble.stickySurfacePrefab = surface;
        kind(bubble);
        return o;
    }

    static void Build(Scene scene)
    {
        switch (scene.name)
        {
            case "Menu":
                var menu = Make("MenuManager");
                var change = menu.AddComponent<Changescene>();
                ButtonTo("Play", change.GoToSceneTwo);
                ButtonTo("Options", change.GoToSceneThree);
                ButtonTo("Quit", menu.AddComponent<Quit>().quit);
                var credits = Make("Credits");
                // Back is a child of Credits, so it is active in the hierarchy only while Credits
                // is.
                ButtonTo("Back", change.GoToSceneFour, credits);
                var opener = Make("CreditsOpener").AddComponent<OpenCanvasOnClick>();
                Set(opener, "canvasToOpen", credits);
                Set(opener, "openButton", ButtonTo("CreditsButton", null));
                break;
            case "Generique":
                var intro = Make("Intro");
                var video = intro.AddComponent<VideoPlayer>();
                // Five seconds, counted in unscaled time, so a time scale of 0 does not hold back
                // the intro.
                video.length = 5;
                var manager = intro.AddComponent<VideoPlayerSceneManager>();
                manager.videoPlayer = video;
                manager.nextSceneName = "Level";
                break;
            case "SceneOption":
                ButtonTo("Back", Make("MenuLink").AddComponent<Menu>().ChangeToMenu);
                Set(Make("Timer").AddComponent<SceneChanger>(), "nextSceneName", "Menu");
                Make("Pause").AddComponent<QuitterMenuOption>().Panel = Make("PausePanel", active: false);
                break;
            case "Level":
                BuildLevel();
                break;
        }
    }

    static void BuildLevel()
    {
        var player = Body("Player", "Player");
        var movement = player.AddComponent<CharacterMovement>();
        movement.rb = player.AddComponent<Rigidbody2D>();
        movement.animator = player.AddComponent<Animator>();
        player.AddComponent<SpriteRenderer>();
        movement.healt = 3;
        movement.spawnPoint = player.transform;
        var hud = Make("HUD");
        // The icons follow the bubble order glue, bounce, attack; the attack icon starts hidden.
        movement.selectImage = new[] { "GlueIcon", "BounceIcon", "AttackIcon" }.Select(n => Make(n, parent: hud).AddComponent<Image>()).ToArray();
        movement.selectImage[2].gameObject.SetActive(false);
        var wall = Body("StickyWall", active: false);
        wall.AddComponent<StickyScript>().isStick = true;
        var pad = Body("BouncePad", active: false);
        pad.AddComponent<Animator>();
        pad.AddComponent<StickyScript>().isRebond = true;
        // Index 0 is glue and index 1 is bounce; the attack bubble is kept apart in yellowprefab.
        movement.prefabB = new[] { Bubble("GlueBubble", wall, b => b.isGlue = true), Bubble("BounceBubble", pad, b => b.isRebond = true) };
        movement.yellowprefab = Bubble("AttackBubble", null, b => b.isAttaque = true);

        Make("MainCamera", "MainCamera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
        var camera2 = Make("Camera2", active: false);
        camera2.AddComponent<Camera>();
        // The tag is used as spelled, and CompareTag matches exact strings.
        Body("Ground", "gound", 0, -1);
        Body("PinkPaint", "paint/rose", 6, 0);
        Body("BluePaint", "paint/blue", 9, -1);
        Body("YellowPaint", "paint/yellow", 3, 0);

        // StartPoint and EndPoint put the patrol between x 15 and 25.
        var mob = Body("Mob", "mob", 20, 0);
        mob.AddComponent<SpriteRenderer>();
        var patrol = mob.AddComponent<MobScriptManager>();
        patrol.rb = mob.AddComponent<Rigidbody2D>();
        patrol.StartPoint = new Vector2(15, 0);
        patrol.EndPoint = new Vector2(25, 0);
        var shot = Body("Shot", active: false);
        var projectile = shot.AddComponent<MobScriptManager>();
        projectile.isHit = false;
        projectile.isCrass = true;
        projectile.rb = shot.AddComponent<Rigidbody2D>();
        projectile.StartPoint = new Vector2(40, 0);
        var boss = Body("Boss", "mob", 60, 0);
        boss.AddComponent<SpriteRenderer>();
        var shooter = boss.AddComponent<MobScriptManager>();
        shooter.isBoss = true;
        shooter.spawnCrass = boss.transform;
        shooter.CrassPrefab = shot;

        var teleporter = Body("Teleporter", x: 30).AddComponent<TeleportPlayer>();
        teleporter.Camera2nd = camera2;
        Set(teleporter, "pointDeTeleportation", Make("TeleportPoint", x: 100, y: 5).transform);
        Body("Void", y: -20).AddComponent<LeGrandVide>();
        var exit = Body("Exit", x: 120).AddComponent<ChangeScene>();
        Set(exit, "sceneSuivante", "Menu");
        exit.quiteSceneString = "Menu";

        var box = Make("DialogueBox");
        var dialogue = Body("Sign", x: 10).AddComponent<Dialogue>();
        dialogue.dialogueUI = box;
        dialogue.characterImage = Make("Portrait", parent: box).AddComponent<Image>();
        dialogue.dialogueText = Make("DialogueText", parent: box).AddComponent<TMP_Text>();
        dialogue.dialogueLines = new[] { "Salut !", "Molette : choisis ta bulle.", "Clic : tire-la." };
        dialogue.characterSprite = new Sprite { name = "Guide" };
        dialogue.HUDPanel = hud;
        var talkBox = Make("TalkBox");
        var talk = Body("Talk", x: 12).AddComponent<DialogueSwitch>();
        talk.dialogueUI = talkBox;
        talk.text = Make("TalkText", parent: talkBox).AddComponent<TMP_Text>();
        talk.textstring = new[] { "Qui va la ?", "Un ami.", "Passez donc." };
        talk.HUDPanel = hud;
        // Three hidden speakers; speaker i is listed for line i only.
        Set(talk, "characterSysteme", Enumerable.Range(0, 3).Select(i =>
            new CharacterSysteme { character = Make("Speaker" + i, parent: talkBox, active: false), listToTalk = new[] { i } }).ToArray());

        var panel = Make("OptionPanel", active: false);
        var options = Make("Options").AddComponent<OpenOptionMenu>();
        options.gameObject = panel;
        options.slideVolume = Make("Volume", parent: panel).AddComponent<Slider>();
        options.audios = new[] { Make("Music").AddComponent<AudioSource>() };
        // Both buttons are children of the hidden panel, so they can be pressed only while it is
        // shown.
        ButtonTo("OptionsButton", Make("OptionsLink").AddComponent<Changescene2>().GoToSceneThree, panel);
        ButtonTo("MenuButton", exit.QuitButton, panel);
    }
}
