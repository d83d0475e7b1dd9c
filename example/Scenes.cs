// The host's part of Unity for World Shift: creates each scene's objects as its scene file would, and plays
// one line of input (held input, the player's contacts, UI clicks) as one frame.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Builds each scene's objects in code and turns one line of text into the input, contacts and
/// clicks of one frame. State then reports the result as one line.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These layer numbers are shared by the objects below, the controller's fields and State,
    /// which reports which of Layer1 and Layer2 the player still collides with.
    /// </summary>
    public const int PlayerLayer = 6, Layer1 = 7, Layer2 = 8, PushableLayer = 9, DetectorLayer = 10;

    /// <summary>
    /// Host.Frame calls this through Host.createScene after removing the previous scene's objects,
    /// so only DontDestroyOnLoad objects are left. "Menu" gets music and one canvas; every other
    /// name, Level1 and Level2 alike, gets the same level.
    /// </summary>
    public static void Build(string scene)
    {
        if (scene == "Menu")
        {
            Music();
            var ui = new GameObject("Canvas");
            // The canvas's own Animator is the transition, and the MainMenu test reads its "Start"
            // bool after MenuButton.PlayGame.
            ui.AddComponent<MenuButton>().transition = ui.AddComponent<Animator>();
            ui.AddComponent<ButtonInteraction>().gameScene = "Level1";
            ui.AddComponent<SettingMenu>().audioMixer = new AudioMixer();
            return;
        }
        var player = Make("Player", PlayerLayer, "Player");
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<AudioSource>();
        player.AddComponent<Animator>();
        player.AddComponent<Collider2D>();
        var controller = player.AddComponent<PlayerController>();
        (controller.baseSpeed, controller.runSpeed, controller.jumpForce) = (3, 6, 8);
        (controller.layer1, controller.layer2, controller.pushableLayer) = (Layer1, Layer2, PushableLayer);
        controller.canShift1 = controller.canShift2 = true;
        (controller.walk, controller.run, controller.jump, controller.land) = (Clip("walk"), Clip("run"), Clip("jump"), Clip("land"));
        var messageBox = Make("MessageBox");
        Make("Message", parent: messageBox).AddComponent<TMP_Text>();
        // The box starts inactive, but Find and Text still reach its Message child, because they
        // search Host.objects without checking whether an object is active.
        messageBox.SetActive(false);
        Set(controller, "messageBox", messageBox);
        // The detector is a trigger on its own layer and a child of the player; Touch sends every
        // contact to it as well as to the player's collider.
        var detector = Make("Detector", DetectorLayer, parent: player);
        detector.AddComponent<Collider2D>().isTrigger = true;
        detector.AddComponent<LayerDetection>();

        var colors = Make("ColorManager").AddComponent<ColorManager>();
        (colors.layer1, colors.layer2) = (new Material { name = "Layer1" }, new Material { name = "Layer2" });
        colors.colorMenu = Make("Dropdown").AddComponent<Dropdown>();
        var filter = Make("Filter");
        // The profile must hold a ColorAdjustments; otherwise State's TryGet gives null and
        // reading filter.colorFilter throws.
        filter.AddComponent<Volume>().profile = new VolumeProfile { components = { new ColorAdjustments() } };
        filter.AddComponent<ToggleFilter>();
        foreach (var (name, layer) in new[] { ("Red", Layer1), ("Cyan", Layer2) })
        {
            var tile = Make(name, layer);
            tile.AddComponent<SpriteRenderer>();
            tile.AddComponent<Collider2D>();
            tile.AddComponent<ObjectColorSync>();
        }
        var block = Make("Block", PushableLayer, "Pushable");
        block.AddComponent<Rigidbody2D>();
        block.AddComponent<Collider2D>();
        // The block sits on PushableLayer but is given Layer1, and the PushableBlocks test expects
        // it to ignore Cyan's collider and not Red's.
        block.AddComponent<PushableBlock>().pushableLayer = Layer1;
        // Ground's collider is not a trigger, so contacts with it reach OnCollision methods, while
        // the Wall, Tutorial and Exit triggers reach OnTrigger methods.
        Make("Ground").AddComponent<Collider2D>();
        Trigger(Make("Wall", tag: "Wall"));

        var tutorial = Trigger(Make("Tutorial")).gameObject.AddComponent<TutorialTrigger>();
        tutorial.gameObject.AddComponent<AudioSource>();
        tutorial.tutorialUI = Make("TutorialUI");
        tutorial.tutorialText = Make("TutorialText", parent: tutorial.tutorialUI).AddComponent<TMP_Text>();
        tutorial.instructions = "Press Shift1 or Shift2 to shift layers.";
        tutorial.pingClip = Clip("ping");
        Set(Trigger(Make("Exit")).gameObject.AddComponent<SceneSwitch>(), "loadScene", "Level2");
        Music();
    }

    public static void Load(string scene)
    {
        // LoadScene only records the name. The frame run by Play("") swaps the objects and runs
        // Awake and Start, so the new scene is ready when this returns.
        SceneManager.LoadScene(scene);
        Play("");
    }

    // One frame of 0.25 s: Horizontal=<v>, Run, Jump, Shift1, Shift2 held; enter:, stay:, exit:<Object> a contact of the
    // player's colliders; <Component>.<Method>[=<arg>] a UI click; colors=<n> a choice in the colour dropdown.
    public static void Play(string line)
    {
        // Clearing the input makes each line the whole input of its frame. Host.Frame copies held
        // to heldBefore, so a button counts as newly pressed only when the previous line did not
        // hold it: "Shift2" on two lines in a row is one press.
        Input.axes.Clear();
        Input.held.Clear();
        foreach (var word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            var parts = word.Split('=');
            // The colon test comes first, so "enter:Ground" becomes a contact at once, before this
            // line's frame. The dot test looks only at the text before '=', so "Horizontal=0.5" is
            // an axis and "SettingMenu.SetVolume=-20" is a click.
            if (word.Contains(':'))
                Touch(word.Split(':')[0], word.Split(':')[1]);
            else if (parts[0] == "colors")
            {
                var manager = Object.FindObjectOfType<ColorManager>();
                // Dropdown.value is a plain field here, so LoadColors is called directly to apply
                // the choice.
                manager.colorMenu.value = int.Parse(parts[1]);
                manager.LoadColors();
            }
            else if (parts[0].Contains('.'))
                Click(parts[0].Split('.')[0], parts[0].Split('.')[1], parts.Length > 1 ? parts[1] : null);
            else if (parts.Length > 1)
                Input.axes[parts[0]] = float.Parse(parts[1], CultureInfo.InvariantCulture);
            else
                Input.held.Add(word);
        }
        // All words are applied before the single 0.25 s frame, so clicks and contacts reach the
        // scripts before this frame's Update.
        Host.Frame(0.25f);
    }

    public static string State()
    {
        var scene = SceneManager.GetActiveScene().name;
        var player = Object.FindObjectOfType<PlayerController>();
        if (player == null)
        {
            // GetFloat leaves volume at 0 when the mixer has no "volume" value yet.
            Object.FindObjectOfType<SettingMenu>().audioMixer.GetFloat("volume", out var volume);
            return $"{scene} music={Object.FindObjectsOfType<MusicPlayer>().Length} volume={volume}";
        }
        var animator = player.GetComponent<Animator>();
        var audio = player.GetComponent<AudioSource>();
        var colors = Object.FindObjectOfType<ColorManager>();
        Object.FindObjectOfType<Volume>().profile.TryGet(out ColorAdjustments filter);
        // Keeps each of Layer1 and Layer2 that the player's layer does not ignore, so after Shift1
        // in the Shift test only Layer1 is listed.
        var collides = new[] { Layer1, Layer2 }.Where(layer => !Physics2D.GetIgnoreLayerCollision(PlayerLayer, layer));
        return $"{scene} velocity={player.GetComponent<Rigidbody2D>().velocity} grounded={player.grounded} collides=[{string.Join(",", collides)}]" +
            $" shift1={player.canShift1} shift2={player.canShift2} state={animator.state} pushing={animator.GetBool("Pushing")}" +
            $" clip={(audio.isPlaying ? audio.clip.name : "-")} message=\"{Text("Message")}\" tutorial=\"{Text("TutorialText")}\"" +
            $" filter={filter.colorFilter.value} active={colors.activeLayer} layer1={colors.layer1.color} layer2={colors.layer2.color}" +
            $" colors=[{string.Join(", ", colors.colorMenu.options.Select(option => option.text))}]";
    }

    /// <summary>
    /// Searches every object ever created, active or not, in creation order, and throws when no
    /// object has the name.
    /// </summary>
    public static GameObject Find(string name) => Host.objects.First(g => g.name == name);

    public static string Text(string name) => Find(name).GetComponent<TMP_Text>().text;

    /// <summary>
    /// "enter" becomes "Enter". The named object's collider meets the player's collider and the
    /// detector's collider as two separate pairs, and Host.Contact can drop one pair for ignored
    /// layers while the other gets through.
    /// </summary>
    static void Touch(string phase, string name)
    {
        foreach (var mine in new[] { "Player", "Detector" })
            Host.Contact(char.ToUpper(phase[0]) + phase[1..], Find(mine).GetComponent<Collider2D>(), Find(name).GetComponent<Collider2D>());
    }

    static void Click(string component, string method, string arg)
    {
        // Takes the first behaviour on an active object whose type name matches, then that type's
        // public method of the given name. An argument is converted to the type of the first
        // parameter, e.g. "-20" to -20 for a float; without one the method is called with no
        // arguments.
        var target = Object.FindObjectsOfType<MonoBehaviour>().First(b => b.GetType().Name == component);
        var called = target.GetType().GetMethod(method);
        called.Invoke(target, arg == null ? null : new[] { Convert.ChangeType(arg, called.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) });
    }

    static GameObject Make(string name, int layer = 0, string tag = "Untagged", GameObject parent = null)
    {
        var made = new GameObject(name) { layer = layer, tag = tag };
        made.transform.SetParent(parent?.transform);
        return made;
    }

    static Collider2D Trigger(GameObject made)
    {
        var trigger = made.AddComponent<Collider2D>();
        trigger.isTrigger = true;
        return trigger;
    }

    static void Music()
    {
        var music = Make("Music");
        music.AddComponent<AudioSource>().clip = Clip("music");
        music.AddComponent<MusicPlayer>();
    }

    /// <summary>
    /// Every clip lasts 0.5 s, which is two frames. A clip started in the frame at time t still
    /// plays after the frame at t + 0.25 and stops at t + 0.5.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name, length = 0.5f };

    // Unity's scene loading sets private [SerializeField] fields.
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}
