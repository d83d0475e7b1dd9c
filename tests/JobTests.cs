/*
 * Runs each check of the game's behaviour as an xUnit test. The constructor resets the shared
 * host, input, physics and time state, points the host at Scenes.Build and loads Level1. Each test
 * then plays input lines through Scenes.Play and asserts on the components the scripts changed.
 * Parallel runs are turned off because all of that state is static and shared between tests.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of the game, each through the example's scenes and the stand-in's host part.
public class JobTests
{
    static readonly string Assets = Path.GetFullPath("../../../../src/World-Shift-Private/Assets", AppContext.BaseDirectory);
    static readonly Color Red = new Color(1, 0, 0, 1), Cyan = new Color(0, 1, 1, 1), White = new Color(1, 1, 1, 1);

    public JobTests()
    {
        // xUnit builds a new instance for every test, so this reset runs before each one; it also
        // drops the quitting handlers that MainMenu adds.
        Host.Reset();
        Host.createScene = Scenes.Build;
        Application.dataPath = Assets;
        Scenes.Load("Level1");
    }

    static PlayerController Player => Object.FindObjectOfType<PlayerController>();
    static T Of<T>(string name) where T : Component => Scenes.Find(name).GetComponent<T>();
    static string Clip => Player.GetComponent<AudioSource>().isPlaying ? Player.GetComponent<AudioSource>().clip.name : null;
    static bool Ignored(int layer) => Physics2D.GetIgnoreLayerCollision(Scenes.PlayerLayer, layer);

    [Fact]
    public void MoveAndRun()
    {
        // The player is grounded first. Walking right is expected to give baseSpeed 3 and flipX
        // true, and -6 is checked only after a second frame with Run held.
        Scenes.Play("enter:Ground");
        Scenes.Play("Horizontal=1");
        Assert.Equal(3, Of<Rigidbody2D>("Player").velocity.x);
        Assert.True(Of<SpriteRenderer>("Player").flipX);
        Assert.Equal("walk", Clip);
        Scenes.Play("Horizontal=-1 Run");
        Scenes.Play("Horizontal=-1 Run");
        Assert.Equal(-6, Of<Rigidbody2D>("Player").velocity.x);
        Assert.False(Of<SpriteRenderer>("Player").flipX);
        Scenes.Play("Run");
        Assert.Null(Clip);
        Scenes.Play("Run Horizontal=1");
        Assert.Equal("run", Clip);
        // After leaving the ground, the test expects walking speed 3 even with Run held.
        Scenes.Play("exit:Ground Run Horizontal=1");
        Scenes.Play("Run Horizontal=1");
        Assert.Equal(3, Of<Rigidbody2D>("Player").velocity.x);
    }

    [Fact]
    public void JumpAndLand()
    {
        // No ground contact has been sent yet, so this jump is expected not to give the upward
        // speed of 8.
        Scenes.Play("Jump");
        Assert.NotEqual(8, Of<Rigidbody2D>("Player").velocity.y);
        Scenes.Play("Horizontal=1 enter:Ground");
        Assert.True(Player.grounded);
        Assert.Equal("Landing", Of<Animator>("Player").state);
        Assert.Equal("land", Clip);
        Scenes.Play("Jump");
        Assert.Equal(8, Of<Rigidbody2D>("Player").velocity.y);
        Assert.Equal("Jump", Of<Animator>("Player").state);
        Assert.Equal("jump", Clip);
        Scenes.Play("exit:Ground");
        Assert.False(Player.grounded);
        // Contacts apply in word order, Wall before Ground. Touching a wall is expected to keep
        // the player ungrounded while the land clip still plays.
        Scenes.Play("Horizontal=1 stay:Wall enter:Ground");
        Assert.False(Player.grounded);
        Assert.Equal("land", Clip);
    }

    [Fact]
    public void Shift()
    {
        // Both layers start ignored, and each Shift press opens one layer and closes the other.
        // The blank line makes the second Shift2 a new press, which is expected to close both.
        Assert.True(Ignored(Scenes.Layer1) && Ignored(Scenes.Layer2));
        Scenes.Play("Shift1");
        Assert.False(Ignored(Scenes.Layer1));
        Assert.True(Ignored(Scenes.Layer2));
        Scenes.Play("Shift2");
        Assert.False(Ignored(Scenes.Layer2));
        Assert.True(Ignored(Scenes.Layer1));
        Scenes.Play("");
        Scenes.Play("Shift2");
        Assert.True(Ignored(Scenes.Layer1) && Ignored(Scenes.Layer2));
    }

    [Fact]
    public void ShiftRefused()
    {
        // A shift while overlapping the Red tile is expected to be refused. The message is
        // expected to show after four frames (1 s) and to be hidden and emptied one frame later.
        Scenes.Play("stay:Red Shift1");
        Assert.True(Ignored(Scenes.Layer1));
        for (int i = 0; i < 3; i++) Scenes.Play("");
        Assert.True(Scenes.Find("MessageBox").activeSelf);
        Assert.Equal("Shifting here is a bad idea.", Scenes.Text("Message"));
        Scenes.Play("");
        Assert.False(Scenes.Find("MessageBox").activeSelf);
        Assert.Equal("", Scenes.Text("Message"));
        // The exit contact runs before the frame, so the Shift1 on the same line is expected to
        // succeed.
        Scenes.Play("exit:Red Shift1");
        Assert.False(Ignored(Scenes.Layer1));
        Scenes.Play("stay:Block");
        Assert.False(Player.canShift1 || Player.canShift2);
    }

    [Fact]
    public void ColourPairs()
    {
        var colors = Object.FindObjectOfType<ColorManager>();
        Assert.Equal((Red, Cyan), (colors.layer1.color, colors.layer2.color));
        Assert.Equal((Red, Cyan), (Of<SpriteRenderer>("Red").color, Of<SpriteRenderer>("Cyan").color));
        // A temporary Resources tree holds a copy of RedCyan and a BlueYellow made by swapping the
        // two colour values in the YAML text.
        var pairs = Directory.CreateTempSubdirectory().FullName;
        Directory.CreateDirectory(Path.Combine(pairs, "Resources", "ColorPairs"));
        var redCyan = File.ReadAllText(Path.Combine(Assets, "Resources", "ColorPairs", "RedCyan.asset"));
        File.WriteAllText(Path.Combine(pairs, "Resources", "ColorPairs", "RedCyan.asset"), redCyan);
        File.WriteAllText(Path.Combine(pairs, "Resources", "ColorPairs", "BlueYellow.asset"),
            redCyan.Replace("{r: 1, g: 0, b: 0", "{r: 0, g: 0, b: 1").Replace("{r: 0, g: 1, b: 1", "{r: 1, g: 1, b: 0"));
        Application.dataPath = pairs;
        Scenes.Load("Level2");
        colors = Object.FindObjectOfType<ColorManager>();
        // LoadAll sorts by file name, so BlueYellow is option 0 and is applied first; each
        // option's text is the asset's file name followed by "(ColorPairs)".
        Assert.Equal(new[] { "BlueYellow (ColorPairs)", "RedCyan (ColorPairs)" }, colors.colorMenu.options.Select(o => o.text));
        Assert.Equal(new Color(0, 0, 1, 1), colors.layer1.color);
        Scenes.Play("colors=1");
        Assert.Equal((Red, Cyan), (colors.layer1.color, colors.layer2.color));
        // This hook runs Build and then removes the dropdown before the frame's Awake and Start,
        // which are expected to fall back to red.
        Host.createScene = scene =>
        {
            Scenes.Build(scene);
            Object.FindObjectOfType<ColorManager>().colorMenu = null;
        };
        Scenes.Load("Level2");
        Assert.Equal(Red, Object.FindObjectOfType<ColorManager>().layer1.color);
    }

    [Fact]
    public void ColourFilter()
    {
        var colors = Object.FindObjectOfType<ColorManager>();
        Object.FindObjectOfType<UnityEngine.Rendering.Volume>().profile.TryGet(out ColorAdjustments filter);
        // activeLayer starts at 0; the filter is expected to turn cyan when Layer1 is active and
        // red when Layer2 is active.
        Assert.Equal((White, 0), (filter.colorFilter.value, colors.activeLayer));
        Scenes.Play("Shift1");
        Assert.Equal((Cyan, Scenes.Layer1), (filter.colorFilter.value, colors.activeLayer));
        Scenes.Play("Shift2");
        Assert.Equal((Red, Scenes.Layer2), (filter.colorFilter.value, colors.activeLayer));
    }

    [Fact]
    public void PushableBlocks()
    {
        Assert.True(Physics2D.GetIgnoreCollision(Of<Collider2D>("Block"), Of<Collider2D>("Cyan")));
        Assert.False(Physics2D.GetIgnoreCollision(Of<Collider2D>("Block"), Of<Collider2D>("Red")));
        Scenes.Play("Horizontal=1");
        Scenes.Play("Horizontal=1 enter:Block");
        Assert.False(Of<Animator>("Player").GetBool("Pushing"));
        // Pushing is expected only once Layer1 has been shifted in, and it is checked on the frame
        // after the shift.
        Scenes.Play("Horizontal=1 Shift1");
        Scenes.Play("Horizontal=1 enter:Block");
        Assert.True(Of<Animator>("Player").GetBool("Pushing"));
        Scenes.Play("exit:Block");
        Assert.False(Of<Animator>("Player").GetBool("Pushing"));
    }

    [Fact]
    public void Tutorial()
    {
        // Build leaves TutorialUI active, so the first frame is expected to have hidden it.
        Assert.False(Scenes.Find("TutorialUI").activeSelf);
        Scenes.Play("enter:Tutorial");
        Assert.True(Scenes.Find("TutorialUI").activeSelf);
        Assert.Equal(Of<TutorialTrigger>("Tutorial").instructions, Scenes.Text("TutorialText"));
        Assert.Equal("ping", Of<AudioSource>("Tutorial").clip.name);
        Assert.True(Of<AudioSource>("Tutorial").isPlaying);
        Scenes.Play("exit:Tutorial");
        Assert.False(Scenes.Find("TutorialUI").activeSelf);
        Assert.Equal("", Scenes.Text("TutorialText"));
    }

    [Fact]
    public void LevelExit()
    {
        // A contact from the block rather than the player, sent straight to the host, is expected
        // not to switch scenes; a LoadScene from it would take effect in the next frame.
        Host.Contact("Enter", Of<Collider2D>("Block"), Of<Collider2D>("Exit"));
        Scenes.Play("");
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
        // Touch runs before the frame, so a load requested by the exit contact is carried out by
        // this same line's frame.
        Scenes.Play("enter:Exit");
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MainMenu()
    {
        Scenes.Load("Menu");
        int quits = 0;
        Application.quitting += () => quits++;
        // The two clicks on one line are expected to invoke Application.quitting twice.
        Scenes.Play("ButtonInteraction.QuitButton MenuButton.OnApplicationQuit");
        Assert.Equal(2, quits);
        Scenes.Play("MenuButton.PlayGame=Level1");
        Assert.True(Of<Animator>("Canvas").GetBool("Start"));
        // The switch is expected to wait: the scene is still Menu after three more frames (0.75 s)
        // and is Level1 two frames later.
        for (int i = 0; i < 3; i++) Scenes.Play("");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Scenes.Play("");
        Scenes.Play("");
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
        Scenes.Load("Menu");
        // The click runs before the frame, so a load it requests happens in that same frame.
        Scenes.Play("ButtonInteraction.PlayGame");
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Volume()
    {
        Scenes.Load("Menu");
        Scenes.Play("SettingMenu.SetVolume=-20");
        Of<SettingMenu>("Canvas").audioMixer.GetFloat("volume", out var volume);
        Assert.Equal(-20, volume);
    }

    [Fact]
    public void Music()
    {
        Scenes.Load("Menu");
        var music = Object.FindObjectOfType<MusicPlayer>();
        Scenes.Load("Level1");
        // Level1's Build adds a second MusicPlayer, and only the one made by the menu is expected
        // to remain.
        Assert.Equal(new[] { music }, Object.FindObjectsOfType<MusicPlayer>());
    }
}
