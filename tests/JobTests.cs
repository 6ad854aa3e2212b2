/*
 * Plays the game through its command entry and checks both what it prints and the scene it leaves
 * behind. Played starts a fresh Program for each test and feeds '|'-separated commands to
 * Program.Do. It then returns only the frame that Program.Show prints afterwards, so text printed
 * while the commands run must be read from the whole output writer. The helpers find scene objects
 * by name and read the static Game.instance. Tests run one at a time because they share that
 * static state, the screen settings and the save file on disk.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays a fresh game through the example's entry.
public abstract class Played
{
    /// <summary>
    /// Field initializers run before the constructor body, so both writers exist when Program.Start
    /// receives them. output gathers everything the game prints during one test, and errors gathers
    /// what it reports as errors.
    /// </summary>
    protected readonly StringWriter output = new StringWriter(), errors = new StringWriter();
    /// <summary>
    /// Waits until the first intro text is up, then presses Space through the remaining three texts
    /// and once more to close the dialog. The game is left in Main with no label on screen.
    /// </summary>
    protected const string Intro = "wait 5.5|press Space|press Space|press Space|press Space";

    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts its own game.
    /// </summary>
    protected Played() => Program.Start(output, errors);

    // Plays commands split by '|' and returns the screen that follows them.
    protected string Play(string commands)
    {
        foreach (string line in commands.Split('|')) Program.Do(line);
        // The mark is taken after the commands, so the returned text holds only what Show prints.
        int start = output.GetStringBuilder().Length;
        Program.Show();
        return output.ToString().Substring(start);
    }

    protected static Game game => Game.instance;
    /// <summary>
    /// GameObject.Find gives null for an unknown name, and these helpers would then throw on it
    /// instead of returning a default.
    /// </summary>
    protected static Vector3 At(string name) => GameObject.Find(name).transform.position;
    /// <summary>
    /// Only layer 0 of the object's Animator is checked.
    /// </summary>
    protected static bool InState(string name, string state) => GameObject.Find(name).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);
    protected static float Alpha(string name) => GameObject.Find(name).GetComponent<CanvasGroup>().alpha;
}

// One test a job of shared/jobs.md.
public class JobTests : Played
{
    [Fact]
    public void OpeningLoadsMainWhenItsClipHasPlayed()
    {
        // The opening clip ends between 2.9 and 3.1 seconds: the frame after 2.9 s still shows
        // Opening, and the frame 0.2 s later shows Main.
        Assert.Contains("level Opening", Play("wait 2.9"));
        Assert.Contains("level Main", Play("wait 0.2"));
    }

    [Fact]
    public void LoadingShowsItsDialogThenWakesUp()
    {
        Assert.Contains("label \"Loading...\"", Play("wait 3.5|press Space"));
        Assert.True(game.camera1.activeSelf);
        // Two seconds after the loading label, the first intro text replaces it, music starts and
        // camera2 takes over from camera1.
        string screen = Play("wait 2");
        Assert.Contains("label \"Well, it seems like", screen);
        Assert.Contains("sounds sMusic", screen);
        Assert.False(game.camera1.activeSelf);
        Assert.True(game.camera2.activeSelf);
        // Two birds set by hand show as 2 coins one second later.
        game.bird = 2;
        Assert.Contains("text TextCoin \"2\"", Play("wait 1"));
    }

    [Fact]
    public void IntroShowsEachTextThenHidesTheDialog()
    {
        string screen = Play("wait 5.5|press Space");
        Assert.Contains("label \"Then Chop down trees", screen);
        Assert.Contains("sDialog", screen);
        Assert.Contains("label \"Oh! Before I forget", Play("press Space|press Space"));
        // Closing the dialog clears firstDialog and switches back to camera1.
        Assert.DoesNotContain("label", Play("press Space"));
        Assert.False(game.firstDialog);
        Assert.True(game.camera1.activeSelf);
        Assert.False(game.camera2.activeSelf);
    }

    [Fact]
    public void TalkNearScorpanimShowsTheTextsAgain()
    {
        // Away from scorpanim, Space opens nothing. Walking up for 0.6 s brings the player in
        // range, and Space then starts the texts again from the first.
        Assert.DoesNotContain("label", Play(Intro + "|press Space"));
        Assert.Contains("label \"Well, it seems like", Play("press UpArrow 0.6|press Space"));
        Assert.Contains("label \"Oh! Before I forget", Play("press Space|press Space|press Space"));
        Assert.DoesNotContain("label", Play("press Space"));
    }

    [Fact]
    public void ArrowsAndTouchesWalkThePlayerUntilABoxStopsIt()
    {
        Play(Intro + "|press LeftArrow 0.5");
        // LeftArrow walks toward +x, as the facing of (1, 0, 0) below shows; half a second ends at
        // x 5.17.
        Assert.Equal(5.17f, At("Player").x, 0.01f);
        GameObject player = GameObject.Find("Player");
        Assert.Equal(2.5f, player.animation["Walk"].speed);
        // Only the y parts of the two quaternions are compared.
        Assert.Equal(Quaternion.LookRotation(new Vector3(1, 0, 0)).y, player.transform.rotation.y, 0.01f);
        // A tenth of a second with no key stops the walk animation.
        Play("wait 0.1");
        Assert.Equal(0f, player.animation["Walk"].speed);
        // The touch moves x by exactly 5, to 10.17, and walking down ends at z 6.5, where a box
        // stops the player. Comparing ToString results matches the vectors only as far as ToString
        // prints them.
        Play("touch 100 384 0.5|press DownArrow 1.5");
        Assert.Equal(new Vector3(10.17f, 1, 6.5f).ToString(), At("Player").ToString());
    }

    [Fact]
    public void CtrlJumpsOnlyFromTheGround()
    {
        string screen = Play(Intro + "|press LeftControl|wait 0.38");
        // At 0.38 s into the jump the player is near its top, between 8.5 and 9.1, starting from a
        // ground y of 1.
        Assert.InRange(At("Player").y, 8.5f, 9.1f);
        Assert.Contains("sJump", screen);
        Play("press LeftControl");
        // Ctrl in the air starts no new jump: jumpY is already negative, so the player keeps
        // coming down.
        Assert.True(GameObject.Find("Player").GetComponent<MainRoom>().jumpY < 0);
        Play("wait 0.5");
        Assert.Equal(1, At("Player").y, 0.01f);
        // The click at (620, 20) jumps like Ctrl once the player is back on the ground.
        Play("click 620 20|wait 0.4");
        Assert.InRange(At("Player").y, 8.5f, 9.1f);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void WalkingIntoABodyPushesItUnlessKinematic(bool kinematic)
    {
        Play(Intro);
        Rigidbody body = GameObject.Find("Capsule").GetComponent<Rigidbody>();
        // isKinematic is set between the intro and the walk, so the same push is tried both ways.
        // A free capsule gets velocity z 20 and moves from z 10 to about 10.33, while a kinematic
        // one keeps velocity 0 and stays at 10.
        body.isKinematic = kinematic;
        Play("press DownArrow 0.9");
        Assert.Equal(kinematic ? 0 : 20, body.velocity.z);
        Assert.Equal(kinematic ? 10 : 10.33f, body.transform.position.z, 0.01f);
    }

    [Fact]
    public void PillowsAndTreesSpawnAroundThePlayer()
    {
        // No intro is played: 13 s of game time with no key pressed is enough for spawning.
        Play("wait 13");
        // Spawned copies are told apart from the scene's own Capsule and Tree by their (Clone)
        // names.
        GameObject[] pillows = Object.FindObjectsOfType<GameObject>().Where(g => g.name == "CapsulePrefab(Clone)").ToArray();
        TreeScript[] trees = Object.FindObjectsOfType<TreeScript>().Where(t => t.gameObject.name == "TreePrefab(Clone)").ToArray();
        // Counts and the x and z places are only checked against ranges, while every tree sits at
        // exactly y -2.263.
        Assert.InRange(pillows.Length, 2, 11);
        Assert.InRange(trees.Length, 3, 11);
        Assert.All(pillows, p => Assert.InRange(p.transform.position.x, -50, 49));
        Assert.All(trees, t => Assert.Equal(-2.263f, t.transform.position.y));
        Assert.All(trees, t => Assert.InRange(t.transform.position.z, -10, 9));
    }

    [Fact]
    public void ThreeChopsFellATree()
    {
        // 0.8 s of LeftArrow brings the player to the tree at x 10.
        Play(Intro + "|press LeftArrow 0.8");
        int wood = game.wood;
        string screen = Play("press Space");
        Assert.Equal(wood + 5, game.wood);
        Assert.Contains("text PlusCanvasText \"+5\"", screen);
        Assert.Contains("sSaw", screen);
        // The first chop puts sawContainer at the tree, 2.737 up.
        Assert.Equal(new Vector3(10, 2.737f, 0).ToString(), At("sawContainer").ToString());
        // With line set, the next two chops add 20 between them, making 25 in all, and they fell
        // the tree.
        game.line = true;
        Assert.Contains("sDrop", Play("press Space|press Space"));
        Assert.Equal(wood + 25, game.wood);
        Assert.True(InState("Tree", "Falling"));
        // 2.1 s after falling, the tree is gone and sawContainer is parked at (0, 50, 0).
        Play("wait 2.1");
        Assert.Null(GameObject.Find("Tree"));
        Assert.Equal(new Vector3(0, 50, 0), At("sawContainer"));
    }

    [Fact]
    public void APillowPushedIntoTheTownHallCounts()
    {
        // The button at (470, 20) drops a new Capsule(Clone) within 4.3 of the player in the same
        // frame, with sDrop.
        string screen = Play(Intro + "|click 470 20|wait 0.05");
        Assert.Contains("sDrop", screen);
        Assert.InRange(Vector3.Distance(At("Capsule(Clone)"), At("Player")), 0, 4.3f);
        // Walking down pushes the scene's Capsule into the town hall, which removes it and leaves
        // pillow at 100.
        Play("press DownArrow 1|wait 1");
        Assert.Null(GameObject.Find("Capsule"));
        Assert.Equal(100, game.pillow);
        Assert.True(InState("PlusCanvasPillow", "Appear"));
    }

    [Fact]
    public void TouchingTheBirdBringsResidents()
    {
        // 0.85 s of RightArrow reaches the bird. The residents it brings, between 1 and 9, show in
        // both texts, and the +count canvas sits 5 above the player.
        string screen = Play(Intro + "|press RightArrow 0.85|wait 0.02");
        Assert.InRange(game.bird, 1, 9);
        Assert.Contains($"text PlusCanvasBirdText \"+{game.bird}\"", screen);
        Assert.Contains($"text TextBird \"{game.bird}\"", screen);
        Assert.Equal((At("Player") + new Vector3(0, 5, 0)).ToString(), At("PlusCanvasBird").ToString());
        Assert.True(InState("Bird", "Flying"));
    }

    [Fact]
    public void TextsShowTheCountsEveryFrameAndCoinsEverySecond()
    {
        Play(Intro);
        (game.wood, game.pillow, game.bird, game.coins) = (7, 8, 9, 0);
        string screen = Play("wait 0.02");
        // Replacing newlines with '|' makes the check demand the four text lines one after
        // another, in this order.
        Assert.Contains("text TextWood \"7\"|text TextPillow \"8\"|text TextBird \"9\"|text TextCoin \"0\"", screen.Replace("\n", "|"));
        // One second later coins are 9: one per bird, while 7 wood and 8 pillows are under a
        // hundred and add nothing.
        Assert.Contains("text TextCoin \"9\"", Play("wait 1"));
    }

    [Fact]
    public void EachSecondCoinsGrowByBirdsWithTheTractorAndWoodAndPillowsPerHundred()
    {
        Play(Intro);
        (game.bird, game.tractor, game.wood, game.pillow, game.coins) = (10, true, 250, 99, 0);
        Play("wait 1");
        // Counted per hundred, 250 wood gives 2 and 99 pillows give 0, so the 10 birds with the
        // tractor account for the other 20 of the 22 coins.
        Assert.Equal(22, game.coins);
    }

    [Fact]
    public void UpgradesShowFromTheirPriceAndAreBought()
    {
        // Walking to the bird and then back and forth twelve times gathers residents, so that
        // after 12 more seconds the coins are enough to show the tractor upgrade.
        Play(Intro + "|press RightArrow 0.9" + string.Concat(Enumerable.Repeat("|press LeftArrow 0.4|press RightArrow 0.4", 12)));
        Assert.Contains("ButtonTractorText", Play("wait 12|button ButtonLine"));
        int coins = game.coins;
        Assert.DoesNotContain("ButtonTractorText", Play("button ButtonTractor"));
        // Buying costs exactly the price: 1000 for the tractor here and 1500 for the line below.
        // After that, the bought upgrade's text or panel no longer shows.
        Assert.Equal(coins - 1000, game.coins);
        Assert.True(game.tractor);
        Assert.Contains("ButtonLineText", Play("wait 20"));
        coins = game.coins;
        Play("button ButtonLine");
        Assert.Equal(coins - 1500, game.coins);
        Assert.True(game.line);
        Assert.Equal(0, Alpha("PanelLine"));
    }

    [Fact]
    public void AnAchievementShowsOnceUntilItsClipEnds()
    {
        // Reaching the first resident brings the New Home achievement. It is gone 3 s later and
        // does not come back in the next 2 s.
        string screen = Play(Intro + "|press RightArrow 1|wait 1");
        Assert.Contains("text TextAchieve \"<b>New Home</b>\\nFirst resident moved in.\"", screen);
        Assert.DoesNotContain("TextAchieve", Play("wait 3"));
        Assert.Equal(0, Alpha("PanelAchieve"));
        Play("wait 2");
        Assert.Equal(0, Alpha("PanelAchieve"));
    }

    [Fact]
    public void TheMenuDrawsScaledAndCallsItsHandlers()
    {
        // At 2732x1536 the same button draws at about twice these values, give or take rounding.
        Assert.Contains("button \"New Game\" (14, 8, 137, 38)", Play(Intro));
        // A click at (20, 20) opens an empty label, and a second click closes it.
        Assert.Contains("label \"\"", Play("click 20 20|wait 0.05"));
        Assert.DoesNotContain("label", Play("click 20 20|wait 0.05"));
        Screen.SetResolution(2732, 1536, false);
        // After the resize the clicks use doubled coordinates, so (40, 30) lands on New Game.
        Assert.Contains("button \"New Game\" (27, 15, 273, 77)", Play("wait 0.05|click 40 30|wait 0.05"));
        Assert.True(game.dialog.activeSelf);
        // Typing before the field is clicked adds nothing; after the click at (1700, 30), each
        // typed piece is appended.
        Assert.Contains("field \"abc\"", Play("type x|click 1700 30|type ab|type c"));
    }

    [Fact]
    public void SaveWritesThePositionAndLoadPutsThePlayerBack()
    {
        // Removes any save left by an earlier test, since the file lives in the working directory
        // that all tests share.
        File.Delete("Game.sav");
        Play(Intro + "|press LeftArrow 0.5|click 170 20|wait 0.05");
        Vector3 saved = At("Player");
        using (var reader = new BinaryReader(File.OpenRead("Game.sav")))
            Assert.Equal(saved, new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle()));
        // The save holds exactly three floats, x, y and z, at 4 bytes each: 12 bytes in all.
        Assert.Equal(12, new FileInfo("Game.sav").Length);
        // (170, 20) saves and (320, 20) loads.
        Play("press RightArrow 0.5|click 320 20|wait 0.05");
        Assert.Equal(saved, At("Player"));
    }

    [Fact]
    public void KeysToggleFullScreenLoadLevelsAndTriggerScorpanim()
    {
        Play(Intro + "|press F11");
        Assert.True(Screen.fullScreen);
        Assert.Equal((1366, 768), (Screen.width, Screen.height));
        Play("press A");
        Assert.True(InState("scorpanim", "Move"));
        Play("press S");
        Assert.True(InState("scorpanim", "Shake"));
        GameObject player = GameObject.Find("Player");
        Game first = game;
        // R reloads the level: the Player is a new object, while Game.instance stays the same one.
        Play("press R|wait 0.1");
        Assert.NotSame(player, GameObject.Find("Player"));
        Assert.Same(first, game);
        Assert.Contains("level Second", Play("press T"));
    }

    [Fact]
    public void EscQuits()
    {
        // Runs a newline-separated script through Program.Run on the same writers instead of using
        // Play.
        Program.Run(new StringReader("wait 5.5\npress Escape\nwait 10"), output, errors);
        Assert.Contains("time 5.52 level Main", output.ToString());
    }

    [Fact]
    public void KTogglesTheScreenEffect()
    {
        Play(Intro);
        Screen.SetResolution(800, 600, false);
        Play("wait 0.05");
        // The render texture follows the resolution at first. After K it keeps 800 through a
        // change to 1024x700, and a second K picks up 1024 at once.
        Assert.Equal((800, 600), (RenderTexture.renderTexture.width, RenderTexture.renderTexture.height));
        Play("press K");
        Screen.SetResolution(1024, 700, false);
        Play("wait 0.05");
        Assert.Equal(800, RenderTexture.renderTexture.width);
        Play("press K");
        Assert.Equal(1024, RenderTexture.renderTexture.width);
    }

    [Fact]
    public void TheCameraEasesTowardThePlayer()
    {
        Play(Intro + "|press LeftArrow 0.5");
        // Right after the walk the camera lags, with its x between 1 and one short of the
        // player's; 3 s later it sits exactly at the player plus (0, 9, 15).
        Assert.InRange(At("Camera").x, 1, At("Player").x - 1);
        Play("wait 3");
        Assert.Equal((At("Player") + new Vector3(0, 9, 15)).ToString(), At("Camera").ToString());
    }

    [Fact]
    public void TheSecondRoomOpensTheHomepage()
    {
        Assert.Contains("button \"Visit Homepage\"", Play("wait 5.5|press T|wait 0.05"));
        // The address this click opens is printed while the command runs, so it is read from the
        // whole output.
        Play("click 200 60");
        Assert.Contains("http://homepage.example", output.ToString());
    }

    [Fact]
    public void ABodyRunningIntoTheCarpetIsLogged()
    {
        Play(Intro + "|press DownArrow 0.8|press RightArrow 0.2|press DownArrow 0.2|press LeftArrow 1");
        // The log line is printed during the commands, so it is read from the whole output; the
        // pushed capsule ends near x 8.5.
        Assert.Contains("collided with carpet", output.ToString());
        Assert.Equal(8.5f, At("Capsule").x, 0.34f);
    }

    [Fact]
    public void TheHelloButtonLogs()
    {
        // No intro is played: ButtonHello can already be pressed at 3.5 s.
        Play("wait 3.5|button ButtonHello");
        Assert.Contains("hello", output.ToString());
    }
}
