// One test for each job of the game, started as a player would: scenes from the example, input
// through the host, the scripts' own button methods.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobTests : GameTest
{
    [Fact]
    public void ModeSelectLoadsTheHomePage()
    {
        StartLevel(1, 1, true);
        GameObject.Find("Canvas").GetComponent<MainMenu>().LoadIntroScene();
        Host.Frame();
        Assert.Equal(0, SceneIndex);
        Assert.NotNull(GameObject.Find("Canvas/Logo"));
    }

    [Fact]
    public void PlayAgainstTheComputerWithoutASaveStartsChapterOne()
    {
        // GameTest gives each test an empty save folder, so the home page opens here with no save
        // file at all.
        Load(0);
        GameObject.Find("Canvas").GetComponent<MainMenu>().StartGame();
        Host.Frame();
        Assert.Equal(1, SceneIndex);
        // The file's text is compared whole, so any change in the save's field order, spacing or
        // key names breaks this check.
        Assert.Equal("{\"Chapter\":1,\"Stage\":1,\"isAi\":true}", File.ReadAllText(SavePath));
    }

    [Fact]
    public void TwoPlayerGameLetsBlueLaunchOnItsTurn()
    {
        // The save is for chapter 2 against the computer; starting a random level must still
        // rewrite isAi to false.
        WriteSave(2, 1, true);
        Load(0);
        GameObject.Find("Canvas").GetComponent<MainMenu>().StartRandomLevel();
        Host.Frame();
        Assert.InRange(SceneIndex, 1, 2);
        Assert.Contains("\"isAi\":false", File.ReadAllText(SavePath));
        // The first flick uses up the opening move with hfhh, and the frame after it comes before
        // lf1 is pulled.
        Flick("Board1/hfhh", 0, -1);
        Host.Frame();
        Flick("Board1/lf1", 0, 1);
        Assert.True(Piece("Board1/lf1").HasBeenLaunched);
        // The launch goes against the pull: a one-unit drag toward +z gives -8 in z. That is the
        // same speed 8 as the one-unit pull in the drag test.
        Assert.Equal(-8, GameObject.Find("Board1/lf1").GetComponent<Rigidbody>().velocity.z, 3);
        Assert.True(Manager.honfan);
    }

    [Fact]
    public void ProgressIsSavedAndLoadedByTheHomePage()
    {
        Load(0);
        Manager.daguan = 4;
        Manager.SubStage = 2;
        Manager.AiMode = false;
        GameObject.Find("Main Camera").GetComponent<SaveManager>().SavaGame();
        Assert.Equal("{\"Chapter\":4,\"Stage\":2,\"isAi\":false}", File.ReadAllText(SavePath));
        // Loading the home page again must read the save back, so the manager found afterwards
        // holds the same chapter, stage and mode.
        Load(0);
        Assert.Equal((4, 2, false), (Manager.daguan, Manager.SubStage, Manager.AiMode));
    }

    [Fact]
    public void DragAimsThePieceAndReleaseLaunchesItAwayFromThePull()
    {
        StartLevel(1, 1, true);
        GameObject piece = GameObject.Find("Board1/hf1");
        // Mouse maps world (x, z) to pixels at 100 per unit from the screen centre, so this
        // presses at (-2, -3), where hf1 is expected to take the press.
        Mouse(EventType.MouseDown, -2, -3);
        Assert.True(Ring(piece));
        Assert.False(Ring(GameObject.Find("Board1/hfhh")));
        // The pull is (-0.6, -0.8), one unit long. The piece turns to face the other way, (0.6,
        // 0.8), and its aim line's second point sits at z 1.
        Mouse(EventType.MouseDrag, -2.6f, -3.8f);
        Assert.Equal(1, piece.GetComponent<LineRenderer>().GetPosition(1).z, 3);
        Assert.Equal(0.6f, piece.transform.forward.x, 3);
        Assert.Equal(0.8f, piece.transform.forward.z, 3);
        Mouse(EventType.MouseUp, -2.6f, -3.8f);
        Vector3 velocity = piece.GetComponent<Rigidbody>().velocity;
        // The release launches at 8 times the facing: 8 × 0.6 = 4.8 and 8 × 0.8 = 6.4, checked to
        // two decimals.
        Assert.Equal(4.8f, velocity.x, 2);
        Assert.Equal(6.4f, velocity.z, 2);
        Assert.True(piece.GetComponent<PieceHighlight>().HasBeenLaunched);
        Assert.Same(piece, Manager.CurrentAttacker);
        Assert.True(Manager.difan);

        // On a landscape screen a press beside the board hits no collider.
        Screen.width = 2280;
        Screen.height = 1080;
        // Raw pixels are used here, 10 in from the left edge at mid height. Output captures
        // everything printed, so any exception text written during the press fails the test.
        Assert.DoesNotContain("Exception", Output(() => Host.Mouse(EventType.MouseDown, 10, 540)));
    }

    [Fact]
    public void SwitchTurnLightsTheSideToMoveAndMovesTheArrow()
    {
        StartLevel(1, 1, false);
        // In two-player mode nothing waits on the computer; one switch and one frame are enough to
        // light EnemyPieces.
        Manager.SwitchTurn();
        Host.Frame();
        Assert.All(Manager.EnemyPieces, piece => Assert.True(Ring(piece) && piece.GetComponent<PieceHighlight>().enabled));
        Assert.All(Manager.PlayerPieces, piece => Assert.False(Ring(piece) || piece.GetComponent<PieceHighlight>().enabled));
        Assert.Equal(300, GameObject.Find("Canvas/xzjt").transform.position.x);
        Manager.SwitchTurn();
        Host.Frame();
        Assert.All(Manager.PlayerPieces, piece => Assert.True(Ring(piece) && piece.GetComponent<PieceHighlight>().enabled));
        Assert.All(Manager.EnemyPieces, piece => Assert.False(Ring(piece) || piece.GetComponent<PieceHighlight>().enabled));
        Assert.Equal(-300, GameObject.Find("Canvas/xzjt").transform.position.x);

        // Board 2 may hold more pieces than board 1.
        Manager.PlayerPieces = Manager.PlayerPieces.Take(2).ToArray();
        Manager.EnemyPieces = Manager.EnemyPieces.Take(2).ToArray();
        // The third switch leaves EnemyPieces' side to move with the mover on step 2. With the
        // board-1 arrays cut to two, these checks pass only if the board-2 arrays are used.
        Mover.CurrentStep = 2;
        Manager.SwitchTurn();
        Host.Frame();
        Assert.All(Manager.EnemyPieces2, piece => Assert.True(Ring(piece) && piece.GetComponent<PieceHighlight>().enabled));
        Assert.All(Manager.PlayerPieces2, piece => Assert.False(Ring(piece)));
    }

    [Fact]
    public void ComputerAimsAndShootsAtARedPieceThenRedMoves()
    {
        StartLevel(1, 1, true);
        Flick("Board1/hfhh", 0, -1);
        // At 1/60 s per frame, 1.1 s is 66 frames. Single fails unless exactly one enemy piece
        // shows its ring.
        Host.Wait(1.1f);
        GameObject aiming = Manager.EnemyPieces.Single(Ring);
        Assert.Equal(2, aiming.GetComponent<LineRenderer>().GetPosition(1).z);
        Host.Wait(1.1f);
        Assert.Same(aiming, Manager.CurrentAttacker);
        Vector3 velocity = aiming.GetComponent<Rigidbody>().velocity;
        Assert.Equal(16, velocity.magnitude, 3);
        // A dot product above 0.999 means the shot heads within about 2.6 degrees of the line to
        // some player piece.
        Assert.Contains(Manager.PlayerPieces, target => Vector3Dot(velocity.normalized, (target.transform.position - aiming.transform.position).normalized) > 0.999f);
        Assert.True(Manager.honfan);
    }

    [Fact]
    public void KnockingOutAnOpponentGrowsTheAttacker()
    {
        StartLevel(1, 1, true);
        Flick("Board1/hf1", 0, -1);
        // Fall sends the trigger message at once, while hf1 is the piece just launched, and the
        // growth below is expected on hf1.
        Fall("Board1/lf1");
        PieceHighlight attacker = Piece("Board1/hf1");
        Assert.False(Manager.EnemyPieces[1].activeSelf);
        Assert.Equal(1, attacker.StageLevel);
        Assert.Equal(0.6f, attacker.transform.localScale.x);
        Assert.Equal(1.6f, attacker.GetComponent<Rigidbody>().mass);
        Assert.Same(attacker.StageSprites[3], attacker.transform.Find("sftb").GetComponent<SpriteRenderer>().sprite);
        Assert.True(attacker.transform.Find("sjtx").GetComponent<ParticleSystem>().isPlaying);
    }

    [Fact]
    public async Task BlueKingFallingWinsTheRoundAndTwoRoundsWinTheLevel()
    {
        StartLevel(1, 1, true);
        Flick("Board1/hfhh", 0, -1);
        Fall("Board1/lfhh");
        Assert.True(GameObject.Find("Canvas/hfmz/lx1").GetComponent<Image>().enabled);
        Assert.True(GameObject.Find("ztjh/hfhh/slyh").GetComponent<ParticleSystem>().isPlaying);
        Assert.True(GameObject.Find("ztjh/hfhh/hg").GetComponent<MeshRenderer>().enabled);
        Assert.True(Manager.GameOver);
        // Timed from the king's fall: at 3 s StagePanels[1] replaces StagePanels[0] while the
        // mover is still on step 1. At 4 s it is on step 2, and at 6 s the second marker shows.
        Host.Wait(3);
        Assert.True(Manager.StagePanels[1].activeSelf && !Manager.StagePanels[0].activeSelf);
        Assert.Equal(1, Mover.CurrentStep);
        Host.Wait(1);
        Assert.Equal(2, Mover.CurrentStep);
        Assert.True(Manager.honfan && !Manager.GameOver);
        Host.Wait(2);
        Assert.True(Mover.Markers[1].activeSelf);
        Assert.Equal(100, Camera.main.transform.position.x, 0);
        // One shot knocks out all three blue pieces, the king last, while the computer's move waits.
        Flick("Board2/hfhh", 0, -1);
        Fall("Board2/lf1");
        Fall("Board2/lf2");
        Host.Wait(0.5f);
        Fall("Board2/lfhh");
        // The last wait runs on a worker thread with a ten-second real-time limit. If the frames
        // after the win never return, the test fails with a timeout instead of blocking the run.
        await Task.Run(() => Host.Wait(2)).WaitAsync(TimeSpan.FromSeconds(10));
        Assert.True(GameObject.Find("Canvas/hfmz/lx2").GetComponent<Image>().enabled);
        Assert.True(Mover.VictoryPanel.activeSelf);
        Assert.False(Mover.DefeatPanel.activeSelf);
    }

    [Fact]
    public void VictoryScreenShowsChapterAndSealsAndUnlocksFromStageThree()
    {
        StartLevel(5, 3, true);
        Mover.VictoryPanel.SetActive(true);
        Host.Frame();
        // With chapter 5 saved, sgs shows 5 and xgs shows the following chapter, 6.
        Assert.Equal("5", GameObject.Find("cgym/sgs/gs").GetComponent<Text>().text);
        Assert.Equal("6", GameObject.Find("cgym/xgs/gs").GetComponent<Text>().text);
        for (int i = 1; i <= 3; i++)
        {
            Assert.True(GameObject.Find("cgym/sgs (" + i + ")/ggys").GetComponent<Image>().enabled);
        }
        Assert.NotNull(GameObject.Find("cgym/UnlockedPanel"));
        // Find skips inactive objects, so this passes whether LockedPanel is hidden or absent.
        Assert.Null(GameObject.Find("cgym/LockedPanel"));
    }

    [Fact]
    public void DefeatScreenShowsProgressAndRevivesAfterAnAd()
    {
        StartLevel(2, 2, true);
        Flick("Board1/hfhh", 0, -1);
        // The 2.2 s waits match the computer's aim and shot timing in the computer test. The 6.3 s
        // wait goes past the 6 s at which the victory test saw board 2 ready.
        Host.Wait(2.2f);
        Fall("Board1/hfhh");
        Host.Wait(6.3f);
        Flick("Board2/hfhh", 0, -1);
        Host.Wait(2.2f);
        Fall("Board2/hfhh");
        Host.Wait(0.1f);
        Assert.True(Mover.DefeatPanel.activeSelf);
        Assert.Equal("2", GameObject.Find("sbym/sgs/gs").GetComponent<Text>().text);
        Assert.True(GameObject.Find("sbym/sgs (2)/ggys").GetComponent<Image>().enabled);
        Assert.False(GameObject.Find("sbym/sgs (3)/ggys").GetComponent<Image>().enabled);
        string output = Output(() => GameObject.Find("sbym").GetComponent<LevelButtons>().WatchAdRevive());
        Host.Frame();
        Assert.Contains("Rewarded ad played", output);
        Assert.InRange(SceneIndex, 1, 2);
        Assert.Equal((2, 2, true), (Manager.daguan, Manager.SubStage, Manager.AiMode));
    }

    [Fact]
    public void StageMarkerStandsByStageUnderEachParent()
    {
        (int Stage, float Canvas, float Next, bool NextShown, float Revive)[] rows = { (1, -110, 0, true, -110), (2, 0, 110, true, 0), (3, 110, 110, false, 110) };
        foreach (var row in rows)
        {
            StartLevel(1, row.Stage, true);
            Mover.VictoryPanel.SetActive(true);
            Mover.DefeatPanel.SetActive(true);
            Host.Frame();
            Transform marker = GameObject.Find("Canvas/StageMarker").transform;
            Assert.Equal((row.Canvas, 363f, true), (marker.localPosition.x, marker.localPosition.y, marker.GetComponent<Image>().enabled));
            marker = GameObject.Find("xyg/StageMarker").transform;
            Assert.Equal(row.NextShown, marker.GetComponent<Image>().enabled);
            Assert.Equal(row.NextShown ? (row.Next, 126.9f) : (0, 0), (marker.localPosition.x, marker.localPosition.y));
            marker = GameObject.Find("fuhuo/StageMarker").transform;
            Assert.Equal((row.Revive, 126.9f), (marker.localPosition.x, marker.localPosition.y));
        }
    }

    [Fact]
    public void ObstacleWearsWithEachPieceHitAndBreaksOnTheThird()
    {
        StartLevel(1, 1, true);
        GameObject crate = GameObject.Find("Board1/Crate");
        MaterialDurability wear = crate.GetComponent<MaterialDurability>();
        // A new crate shows MaterialStages[2]. Each hit by a piece steps one stage down, and a hit
        // by the board pt changes nothing.
        Assert.Same(wear.MaterialStages[2], crate.GetComponent<Renderer>().material);
        Host.Send(crate, "OnCollisionEnter", new Collision(GameObject.Find("Board1/pt")));
        Assert.Same(wear.MaterialStages[2], crate.GetComponent<Renderer>().material);
        Host.Send(crate, "OnCollisionEnter", new Collision(GameObject.Find("Board1/hf1")));
        Assert.Same(wear.MaterialStages[1], crate.GetComponent<Renderer>().material);
        Host.Send(crate, "OnCollisionEnter", new Collision(GameObject.Find("Board1/lf1")));
        Assert.Same(wear.MaterialStages[0], crate.GetComponent<Renderer>().material);
        Host.Frame();
        Assert.NotNull(GameObject.Find("Board1/Crate"));
        // This is the third hit by a piece (hf1, lf1, lf1), so the crate breaks even though lf1
        // has hit before; the pt hit is not counted.
        Host.Send(crate, "OnCollisionEnter", new Collision(GameObject.Find("Board1/lf1")));
        Host.Frame();
        // Find ignores objects marked destroyed or inactive, so null after this frame means the
        // crate has gone.
        Assert.Null(GameObject.Find("Board1/Crate"));
    }

    [Fact]
    public void PieceSoundsWhenItHitsAnythingButTheBoardOrFallTrigger()
    {
        StartLevel(1, 1, true);
        GameObject piece = GameObject.Find("Board1/hf1");
        Host.Send(piece, "OnCollisionEnter", new Collision(GameObject.Find("Board1/pt")));
        Host.Send(piece, "OnCollisionEnter", new Collision(GameObject.Find("Board1/dljc")));
        Assert.False(piece.GetComponent<AudioSource>().isPlaying);
        Host.Send(piece, "OnCollisionEnter", new Collision(GameObject.Find("Board1/Crate")));
        Assert.True(piece.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void SwipingTurnsTheViewButNotDuringAPieceDrag()
    {
        StartLevel(1, 1, true);
        Transform view = Camera.main.transform;
        Swipe(3, 0, -0.5f);
        // Three drags of 0.5 units leftward, 150 pixels in all, turn the view 4 degrees in yaw.
        // The same swipe back returns it to 0.
        Assert.Equal(4, view.eulerAngles.y, 3);
        Swipe(3, 0, 0.5f);
        Assert.Equal(0, view.eulerAngles.y, 3);
        Mouse(EventType.MouseDown, 0, -3);
        for (int i = 1; i <= 3; i++)
        {
            Mouse(EventType.MouseDrag, 0.2f * -i, -3);
        }
        Assert.Equal(0, view.eulerAngles.y, 3);
    }

    [Fact]
    public void ScreenScalerFitsTheUiToTheScreen()
    {
        Screen.width = 540;
        Screen.height = 1140;
        Load(0);
        RectTransform buttons = GameObject.Find("Canvas/Buttons").GetComponent<RectTransform>();
        Assert.Equal((100f, -200f), (buttons.anchoredPosition.x, buttons.anchoredPosition.y));
        // The screen is half of GameTest's 1080 by 2280, and the Buttons UI is expected at half
        // scale.
        Assert.Equal((0.5f, 0.5f), (buttons.localScale.x, buttons.localScale.y));
    }

    [Fact]
    public void SceneAnimationsMoveEachFrame()
    {
        Load(0);
        // Load runs one frame and the wait 30 more, so 31 frames of 1/60 s pass. t is read from
        // the same clock the scripts use.
        Host.Wait(0.5f);
        float t = Time.time;
        Assert.Equal(600 + Mathf.PingPong(t * 50, 30), GameObject.Find("Canvas/Logo").transform.localPosition.y, 3);
        Color color = GameObject.Find("Canvas/StartHint").GetComponent<Image>().color;
        Assert.Equal((1f, 1f, 1f), (color.r, color.g, color.b));
        Assert.Equal(Mathf.PingPong(t * 400, 255) / 255, color.a, 3);
        // The globe turns 0.3 degrees a frame: 0.3 × 31 = 9.3.
        Assert.Equal(0.3f * 31, GameObject.Find("Globe").transform.eulerAngles.y, 2);
        float gap = (GameObject.Find("Canvas/Notice").transform.localPosition - new Vector3(800, 797, 0)).magnitude;
        Assert.InRange(gap, 1, 1599);

        StartLevel(1, 1, true);
        Host.Wait(0.5f);
        t = Time.time;
        // The spinner turns -2 degrees a frame. After 31 frames, -62 wraps into 0..360 as 298.
        Assert.Equal(360 - 2 * 31, GameObject.Find("Board1/Spinner").transform.eulerAngles.y, 2);
        Assert.Equal(new Vector3(90, 0, 0).ToString(), GameObject.Find("Board1/hf1/sftb").transform.eulerAngles.ToString());
        Assert.Equal(new Vector3(90, 180, 0).ToString(), GameObject.Find("Board1/lf1/sftb").transform.eulerAngles.ToString());
        Assert.Equal(new Vector3(-1.5f + Mathf.PingPong(t * 2, 3), -1.71f, 4.485f).ToString(), GameObject.Find("Board1/Slider1").transform.localPosition.ToString());
        Assert.Equal(new Vector3(1.5f - Mathf.PingPong(t * 2, 3), -1.71f, -4.485f).ToString(), GameObject.Find("Board1/Slider2").transform.localPosition.ToString());
        Assert.Equal(-1.75f, GameObject.Find("Board1/Block").transform.localPosition.y);
    }

    [Fact]
    public void GroupLinkOpensTheGroupsAddress()
    {
        Load(0);
        string output = Output(() => GameObject.Find("Canvas").GetComponent<GroupLinkButton>().OpenGroupLink());
        Assert.StartsWith("OpenURL https://jq.qq.com/", output);
    }

    private static float Vector3Dot(Vector3 a, Vector3 b)
    {
        return a.x * b.x + a.y * b.y + a.z * b.z;
    }

    // Presses on empty board, drags in steps of dx (units) and releases.
    private static void Swipe(int steps, float x, float dx)
    {
        Mouse(EventType.MouseDown, x, 0.8f);
        for (int i = 1; i <= steps; i++)
        {
            Mouse(EventType.MouseDrag, x + dx * i, 0.8f);
        }
        Mouse(EventType.MouseUp, x + dx * steps, 0.8f);
    }
}
