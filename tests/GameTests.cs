/*
 * xUnit tests play each scene through Game.Play and check the scene name, object state and the
 * lines scripts write to standard error. Start loads a scene and plays one empty frame, so the new
 * objects run Start before a test's own commands. The engine's object list, Time, Input, Cursor,
 * PlayerPrefs and the quit flag are static and outlive a test. For that reason tests run one at a
 * time, and the constructor resets the time scale and captures the error stream. Copies made by
 * Instantiate are named with "(Clone)" in commands.
 */
using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Each test gets its own writer, so a Contains check sees only messages logged during that
    /// test.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    /// <summary>
    /// xUnit makes a new instance for every test, so this runs before each one.
    /// </summary>
    public GameTests()
    {
        // A test that ends paused leaves timeScale at 0, which would freeze scaled time in the
        // next test.
        Time.timeScale = 1;
        Console.SetError(log);
    }

    /// <summary>
    /// Without the extra frame, no script in the new scene would have run Start yet.
    /// </summary>
    static void Start(string scene)
    {
        Game.Load(scene);
        Game.Play("");
    }
    static void Play(params string[] lines) { foreach (var line in lines) Game.Play(line); }
    /// <summary>
    /// Find returns null for a missing name, so the GetComponent call throws and the test fails
    /// there.
    /// </summary>
    static T Get<T>(string name) => Game.Find(name).GetComponent<T>();
    static string Scene => SceneManager.GetActiveScene().name;
    static CharacterMovement Player => Get<CharacterMovement>("Player");
    /// <summary>
    /// Uses activeInHierarchy, so an object under a hidden parent counts as hidden.
    /// </summary>
    static bool Shown(string name) => Game.Find(name).activeInHierarchy;

    [Fact]
    public void MenuButtonsChangeScene()
    {
        Start("Menu");
        // The listener runs inside a frame whose end finishes the load, so the scene has already
        // changed when the assert runs.
        Play("press Play");
        Assert.Equal("Generique", Scene);
        Start("Menu");
        Play("press Options");
        Assert.Equal("SceneOption", Scene);
        Play("press Back");
        Assert.Equal("Menu", Scene);
        // Pressing the Back inside the opened credits keeps the menu.
        Play("press CreditsButton", "press Back");
        Assert.Equal("Menu", Scene);
        Start("Level");
        // esc first opens the level's option panel, because its buttons can be pressed only while
        // it is active.
        Play("esc", "press OptionsButton");
        Assert.Equal("SceneOption", Scene);
        Start("Level");
        Play("esc", "press MenuButton");
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void QuitButtonQuits()
    {
        Start("Menu");
        // The flag is static and may have been left true by an earlier test.
        Application.quitRequested = false;
        Play("press Quit");
        Assert.True(Application.quitRequested);
        // Checks for the line the Quit script logs.
        Assert.Contains("C parti", log.ToString());
    }

    [Fact]
    public void ButtonOpensHiddenCanvas()
    {
        Start("Menu");
        Assert.False(Shown("Credits"));
        Play("press CreditsButton");
        Assert.True(Shown("Credits"));
    }

    [Fact]
    public void IntroVideoLeadsToLevel()
    {
        Start("Generique");
        // The empty frame from Start plus 245 frames makes 4.92 s, under the 5 s length; ten more
        // frames pass it.
        Play("wait 4.9");
        Assert.Equal("Generique", Scene);
        Play("wait 0.2");
        Assert.Equal("Level", Scene);
    }

    [Fact]
    public void TimedSceneChange()
    {
        Start("SceneOption");
        // 179.9 s plus the first 0.02 s frame stays short of 180 s, and the next 0.2 s passes it.
        Play("wait 179.9");
        Assert.Equal("SceneOption", Scene);
        Play("wait 0.2");
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void MissingVideoOrSceneNameLogsInsteadOfLoading()
    {
        // Loads without the empty frame, so the video player is removed before the manager's Start
        // runs.
        Game.Load("Generique");
        Get<VideoPlayerSceneManager>("Intro").videoPlayer = null;
        Play("wait 6");
        Assert.Equal("Generique", Scene);
        Assert.Contains("No VideoPlayer", log.ToString());
        Game.Load("SceneOption");
        // nextSceneName is private, so it is emptied through reflection.
        typeof(SceneChanger).GetField("nextSceneName", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(Get<SceneChanger>("Timer"), "");
        Play("wait 181");
        Assert.Equal("SceneOption", Scene);
        Assert.Contains("Nom de la scène suivante non défini", log.ToString());
    }

    [Fact]
    public void LevelExitTakesOnlyThePlayer()
    {
        Start("Level");
        // Only the player touching the exit loads Menu.
        Play("touch Mob Exit");
        Assert.Equal("Level", Scene);
        Play("touch Player Exit");
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void VoidReloadsLevel()
    {
        Start("Level");
        var player = Player;
        Play("touch Player Void");
        Assert.Equal("Level", Scene);
        // The reload built a new Player object.
        Assert.NotSame(player, Player);
    }

    [Fact]
    public void EscapeTogglesPausePanel()
    {
        Start("SceneOption");
        Play("esc");
        Assert.True(Shown("PausePanel"));
        // The empty frame releases esc: GetKeyDown needs the key to be up in the frame before, so
        // two esc frames in a row count as one press.
        Play("", "esc");
        Assert.False(Shown("PausePanel"));
    }

    [Fact]
    public void OptionsMenuSavesVolume()
    {
        Start("Level");
        Play("esc");
        Assert.True(Shown("OptionPanel"));
        Assert.True(Cursor.visible);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        // Opening the options pauses the game and frees the cursor.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, Get<Slider>("Volume").value);
        Get<Slider>("Volume").value = 0.4f;
        // Release esc, then press it again to close the panel.
        Play("", "esc");
        Assert.False(Shown("OptionPanel"));
        Assert.False(Cursor.visible);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.Equal(1, Time.timeScale);
        // Closing the panel stores the slider value under "volume".
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("volume", 1));
        // One more frame is needed before Music takes the saved volume.
        Play("");
        Assert.Equal(0.4f, Get<AudioSource>("Music").volume);
    }

    [Fact]
    public void WalkTurnsAndCameraFollows()
    {
        Start("Level");
        // Two frames holding d; a y angle of 0 faces right and 180 faces left.
        Play("d", "d");
        Assert.True(Player.transform.position.x > 0);
        Assert.Equal(0, Player.transform.eulerAngles.y);
        Assert.True(Player.animator.GetBool("isMarche"));
        // The main camera follows the player's x to within 0.01.
        Assert.Equal(Player.transform.position.x, Game.Find("MainCamera").transform.position.x, 0.01);
        var x = Player.transform.position.x;
        Play("q");
        Assert.True(Player.transform.position.x < x);
        Assert.Equal(180, Player.transform.eulerAngles.y);
        // A frame with no keys ends the walk animation.
        Play("");
        Assert.False(Player.animator.GetBool("isMarche"));
    }

    [Fact]
    public void JumpOnlyWhenGrounded()
    {
        Start("Level");
        // The player is not grounded yet, so space gives no upward velocity.
        Play("space");
        Assert.Equal(0, Player.rb.velocity.y);
        // The empty frame releases space, so the press after touching Ground is a new one.
        Play("", "touch Player Ground", "space");
        Assert.Equal(Player.jumpForce, Player.rb.velocity.y);
        Assert.True(Player.animator.GetBool("isJump"));
        Play("part Player Ground");
        Assert.False(Player.isGround);
        // Blue paint counts as ground too.
        Play("touch Player BluePaint");
        Assert.True(Player.isGround);
        Play("part Player BluePaint");
        Assert.False(Player.isGround);
    }

    [Fact]
    public void WheelPicksBubbleAndWraps()
    {
        Start("Level");
        // wheel+ gives +0.1 for one frame and steps to the bounce bubble, whose icon turns red.
        Play("wheel+");
        Assert.Equal(1, Player.indexB);
        Assert.Equal(Color.red, Get<Image>("BounceIcon").color);
        Assert.Equal(Color.white, Get<Image>("GlueIcon").color);
        // With two bubbles, stepping past 1 wraps to 0, and wheel- from 0 wraps to 1.
        Play("wheel+");
        Assert.Equal(0, Player.indexB);
        Play("wheel-");
        Assert.Equal(1, Player.indexB);
        Assert.Equal(Color.red, Get<Image>("BounceIcon").color);
    }

    [Fact]
    public void ShootAtMostMaxbullBubblesThatDespawn()
    {
        Start("Level");
        // q turns the player left; the click is given on two frames in a row, yet only one bubble
        // is made.
        Play("q", "click", "click", "");
        var bubble = Game.Find("GlueBubble(Clone)");
        Assert.Equal(1, Player.currentbull);
        Assert.Single(Engine.objects.FindAll(o => o.name == "GlueBubble(Clone)"));
        // The bubble flew left, the way the player faces.
        Assert.True(bubble.transform.position.x < Player.transform.position.x);
        // After 5 s the bubble is gone and its place is free again.
        Play("wait 5");
        Assert.Null(Game.Find("GlueBubble(Clone)"));
        Assert.Equal(0, Player.currentbull);
    }

    [Fact]
    public void BubbleLivesOnPlayerAndYellowAndFreesItsPlaceOnce()
    {
        Start("Level");
        // The bubble survives touching the player and the yellow paint.
        Play("click", "touch GlueBubble(Clone) Player", "touch GlueBubble(Clone) YellowPaint");
        Assert.NotNull(Game.Find("GlueBubble(Clone)"));
        // Ground makes no wall, and once the bubble is gone the count is back to 0, not below it.
        Play("touch GlueBubble(Clone) Ground", "wait 6");
        Assert.Null(Game.Find("StickyWall(Clone)"));
        Assert.Equal(0, Player.currentbull);
    }

    [Fact]
    public void GlueOnPinkMakesStickyWall()
    {
        Start("Level");
        Play("click", "touch GlueBubble(Clone) PinkPaint");
        // Glue hitting pink paint at x 6 leaves a wall at x 5.
        Assert.Equal(5, Game.Find("StickyWall(Clone)").transform.position.x);
        Play("touch Player StickyWall(Clone)");
        Assert.True(Player.isStick);
        // While the player is stuck, gravity is off.
        Assert.Equal(0, Player.rb.gravityScale);
        var y = Player.transform.position.y;
        // Holding space moves the stuck player up.
        Play("space", "space");
        Assert.True(Player.transform.position.y > y);
        Play("part Player StickyWall(Clone)");
        Assert.False(Player.isStick);
        // Leaving the wall restores a gravity scale of 1.
        Assert.Equal(1, Player.rb.gravityScale);
    }

    [Fact]
    public void BounceOnBlueMakesBouncePad()
    {
        Start("Level");
        Play("wheel+", "click", "touch BounceBubble(Clone) BluePaint");
        var pad = Game.Find("BouncePad(Clone)");
        // The pad appears one unit below the player, with its animator off until touched.
        Assert.Equal(Player.transform.position.y - 1, pad.transform.position.y);
        Assert.False(pad.GetComponent<Animator>().enabled);
        Play("touch Player BouncePad(Clone)");
        // Touching the pad sets an upward velocity of 20.
        Assert.Equal(20, Player.rb.velocity.y);
        Assert.True(pad.GetComponent<Animator>().enabled);
        Play("part Player BouncePad(Clone)");
        Assert.False(pad.GetComponent<Animator>().enabled);
    }

    [Fact]
    public void YellowUnlocksAttackThatHurtsMobs()
    {
        Start("Level");
        // A second yellow paint sits at the same place, yet touching both adds the attack bubble
        // only once.
        UnityEngine.Object.Instantiate(Game.Find("YellowPaint"), new Vector3(3, 0, 0), Quaternion.identity);
        Play("touch Player YellowPaint", "touch Player YellowPaint(Clone)");
        Assert.Equal(new[] { "GlueBubble", "BounceBubble", "AttackBubble" }, Array.ConvertAll(Player.prefabB, b => b.name));
        Assert.True(Shown("AttackIcon"));
        Assert.Null(Game.Find("YellowPaint"));
        // With health 15, three hits of 5 are fatal.
        Get<MobScriptManager>("Mob").healt = 15;
        // wheel- from index 0 wraps to the attack bubble at index 2.
        Play("wheel-", "click", "touch AttackBubble(Clone) Mob");
        Assert.Equal(10, Get<MobScriptManager>("Mob").healt);
        Assert.Equal(Color.red, Get<SpriteRenderer>("Mob").color);
        // The red flash ends within 2.1 s.
        Play("wait 2.1");
        Assert.Equal(Color.white, Get<SpriteRenderer>("Mob").color);
        // A hit 1 s later flashes red again.
        Play("click", "touch AttackBubble(Clone) Mob", "wait 1");
        Assert.Equal(Color.red, Get<SpriteRenderer>("Mob").color);
        Play("click", "touch AttackBubble(Clone) Mob");
        // The third hit gives 15 - 3 × 5 = 0, and the mob is destroyed.
        Assert.Null(Game.Find("Mob"));
    }

    [Fact]
    public void MobPatrols()
    {
        Start("Level");
        float min = 20, max = 20;
        // 150 frames make 3 s; the ranges allow 0.3 of overshoot past each turn point.
        for (int i = 0; i < 150; i++)
        {
            Play("");
            min = Math.Min(min, Game.Find("Mob").transform.position.x);
            max = Math.Max(max, Game.Find("Mob").transform.position.x);
        }
        Assert.InRange(min, 14.7f, 15);
        Assert.InRange(max, 25, 25.3f);
    }

    [Fact]
    public void HitsHurtOncePerInvulnerabilityThenKill()
    {
        Start("Level");
        // The second touch falls within the invulnerable time and does no harm.
        Play("touch Player Mob", "touch Player Mob");
        Assert.Equal(2, Player.healt);
        Assert.Equal(Color.red, Get<SpriteRenderer>("Player").color);
        Play("wait 10");
        Assert.Equal(Color.white, Get<SpriteRenderer>("Player").color);
        // By now a boss shot is in flight; it hurts the player and is destroyed on contact.
        Play("wait 3", "touch Player Shot(Clone)");
        Assert.Equal(1, Player.healt);
        Assert.Null(Game.Find("Shot(Clone)"));
        // One second later the player is still invulnerable.
        Play("wait 1", "touch Player Mob");
        Assert.Equal(1, Player.healt);
        var player = Player;
        // The third hit kills, and the level reloads with a new Player.
        Play("wait 10", "touch Player Mob");
        Assert.Equal("Level", Scene);
        Assert.NotSame(player, Player);
    }

    [Fact]
    public void BossShootsEveryThreeSeconds()
    {
        Start("Level");
        // 2.9 s plus the start frame stays short of the first shot at 3 s.
        Play("wait 2.9");
        Assert.Null(Game.Find("Shot(Clone)"));
        Play("wait 0.2");
        var shot = Get<MobScriptManager>("Shot(Clone)");
        // The copy's rb points at its own Rigidbody2D, not the template's, because Instantiate
        // remaps references.
        Assert.Same(shot.GetComponent<Rigidbody2D>(), shot.rb);
        // The spawn height falls within -8 to 7.
        Assert.InRange(shot.transform.position.y, -8, 7);
        var x = shot.transform.position.x;
        Play("wait 1");
        Assert.True(shot.transform.position.x < x);
        // The shot is gone 1.2 s later.
        Play("wait 1.2");
        Assert.Null(Game.Find("Shot(Clone)"));
    }

    [Fact]
    public void TeleporterSwitchesCamera()
    {
        Start("Level");
        Play("touch Player Teleporter");
        // The player was moved to TeleportPoint's x of 100.
        Assert.Equal(100, Player.transform.position.x);
        Assert.False(Player.islookPlayer);
        Assert.False(Shown("MainCamera"));
        Assert.True(Shown("Camera2"));
    }

    [Fact]
    public void DialogueShowsLinesThenEnds()
    {
        Start("Level");
        var dialogue = Get<Dialogue>("Sign");
        Play("touch Player Sign");
        // While the dialogue runs, movement is disabled and the HUD is hidden.
        Assert.False(Player.enabled);
        Assert.False(Shown("HUD"));
        Assert.Same(dialogue.characterSprite, Get<Image>("Portrait").sprite);
        Assert.Equal(dialogue.dialogueLines[0], Get<TMP_Text>("DialogueText").text);
        // Each click shows the next line.
        Play("click", "click");
        Assert.Equal(dialogue.dialogueLines[2], Get<TMP_Text>("DialogueText").text);
        // A click on the last line closes the box and removes the sign.
        Play("click");
        Assert.False(Shown("DialogueBox"));
        Assert.True(Player.enabled);
        Assert.True(Shown("HUD"));
        Assert.Null(Game.Find("Sign"));
    }

    [Fact]
    public void DialogueSwitchShowsEachSpeakerUntilClick()
    {
        Start("Level");
        var lines = Get<DialogueSwitch>("Talk").textstring;
        Play("touch Player Talk");
        // This dialogue also pauses the game.
        Assert.Equal(0, Time.timeScale);
        Assert.False(Player.enabled);
        Assert.False(Shown("HUD"));
        Assert.True(Shown("Speaker0"));
        // After two clicks, Speaker2 is shown and Speaker1 is hidden.
        Play("click", "click");
        Assert.True(Shown("Speaker2"));
        Assert.False(Shown("Speaker1"));
        // With timeScale 0 no scaled time passes, so the box stays up.
        Play("wait 1");
        Assert.True(Shown("TalkBox"));
        Assert.Equal(lines[2], Get<TMP_Text>("TalkText").text);
        // A click on the last line closes the box and unpauses the game.
        Play("click");
        Assert.False(Shown("TalkBox"));
        Assert.Equal(1, Time.timeScale);
        Assert.True(Player.enabled);
        Assert.True(Shown("HUD"));
        Assert.Null(Game.Find("Talk"));
    }
}
