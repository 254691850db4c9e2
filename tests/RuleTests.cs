// The rules, branches and error paths that the jobs rest on.
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives the game through its scenes, input and buttons, and checks the save file, scene choice,
/// drag launching, computer turns, piece growth tiers, win display and the victory and defeat
/// button flows. Each test starts from a loaded scene or level and acts through the calls a player
/// would make. It then advances frames or waits before asserting on the shared Manager and Mover
/// state. Scene loads and panel activations are checked only after Host.Frame, because they take
/// effect a frame later.
/// </summary>
public class RuleTests : GameTest
{
    [Fact]
    public void PlayWithASavePicksALevelUpToSixAndSavesAiMode()
    {
        // The save turns AI off, yet after StartGame the file reads isAi true with chapter 9 and
        // stage 2 kept, so starting from the menu rewrites the mode.
        WriteSave(9, 2, false);
        Load(0);
        GameObject.Find("Canvas").GetComponent<MainMenu>().StartGame();
        Host.Frame();
        Assert.InRange(SceneIndex, 1, 6);
        Assert.Equal("{\"Chapter\":9,\"Stage\":2,\"isAi\":true}", File.ReadAllText(SavePath));
    }

    [Fact]
    public void MissingOrBrokenSaveLeavesProgressAsItWas()
    {
        // The first load runs without this test writing a save, and the second reads truncated
        // JSON; both must keep the defaults (0, 0, true) and print nothing containing Error.
        string output = Output(() => Load(0));
        Assert.Equal((0, 0, true), (Manager.daguan, Manager.SubStage, Manager.AiMode));
        File.WriteAllText(SavePath, "{\"Chapter\":3,");
        output += Output(() => Load(0));
        Assert.Equal((0, 0, true), (Manager.daguan, Manager.SubStage, Manager.AiMode));
        Assert.DoesNotContain("Error", output);
    }

    [Fact]
    public void ShortDragLaunchesNothingRelightsTheCurrentBoardAndKeepsTheTurn()
    {
        StartLevel(1, 1, true);
        // Step 2 with the camera at waypoint 1 puts play on the second board, so the flick targets
        // Board2.
        Mover.CurrentStep = 2;
        Camera.main.transform.position = Mover.Waypoints[1];
        Host.Frame();
        // A 0.1 drag launches nothing: velocity stays zero, the piece is not marked launched,
        // every piece in PlayerPieces2 keeps its ring, and honfan true with difan false shows the
        // turn has not passed.
        Flick("Board2/hf1", 0, -0.1f);
        Assert.Equal(0, GameObject.Find("Board2/hf1").GetComponent<Rigidbody>().velocity.magnitude);
        Assert.False(Piece("Board2/hf1").HasBeenLaunched);
        Assert.All(Manager.PlayerPieces2, piece => Assert.True(Ring(piece)));
        Assert.True(Manager.honfan && !Manager.difan);
    }

    [Fact]
    public void DragLengthStopsAtTwo()
    {
        StartLevel(1, 1, true);
        // Dragging from z -3 to -6 is length 3, but the line end stops at z 2 and release gives
        // velocity z 16, which is 8 per unit of the clamped length.
        Mouse(EventType.MouseDown, -2, -3);
        Mouse(EventType.MouseDrag, -2, -6);
        Assert.Equal(2, GameObject.Find("Board1/hf1").GetComponent<LineRenderer>().GetPosition(1).z);
        Mouse(EventType.MouseUp, -2, -6);
        Assert.Equal(16, GameObject.Find("Board1/hf1").GetComponent<Rigidbody>().velocity.z, 3);
    }

    [Fact]
    public void AgainstTheComputerAPressOnABluePieceStartsNoDrag()
    {
        StartLevel(1, 1, true);
        // The red king is flicked first so the turn passes; after 0.1 s a press on the blue lf1
        // neither launches nor moves it.
        Flick("Board1/hfhh", 0, -1);
        Host.Wait(0.1f);
        Flick("Board1/lf1", 0, 1);
        Assert.False(Piece("Board1/lf1").HasBeenLaunched);
        Assert.Equal(0, GameObject.Find("Board1/lf1").GetComponent<Rigidbody>().velocity.magnitude);
    }

    [Fact]
    public void FromChapterThreeTheComputerTakesAClearShotOnTheCurrentBoard()
    {
        StartLevel(3, 1, true);
        // Step 2 plus SwitchTurn hands the second board to the computer; within 2.9 s it picks
        // lfhh and sends it at z -16, while every piece in EnemyPieces stays at rest.
        Mover.CurrentStep = 2;
        Manager.SwitchTurn();
        Host.Wait(2.9f);
        GameObject attacker = GameObject.Find("Board2/lfhh");
        Assert.Same(attacker, Manager.CurrentAttacker);
        Assert.Equal(-16, attacker.GetComponent<Rigidbody>().velocity.z, 3);
        Assert.All(Manager.EnemyPieces, piece => Assert.Equal(0, piece.GetComponent<Rigidbody>().velocity.magnitude));
    }

    [Fact]
    public void ApplyStageSetsScaleMassAndRankForLevelsZeroToSeven()
    {
        StartLevel(1, 1, true);
        PieceHighlight piece = Piece("Board1/hf1");
        // Rows cover levels 0 to 7, and level 8 reuses row 7 through Math.Min. For example, level
        // 5 gives scale 1.05 with y fixed at 0.15, mass 2.4, sprite 0 and the large tier.
        float[] scales = { 0.5f, 0.6f, 0.7f, 0.8f, 1, 1.05f, 1.10f, 1.15f };
        float[] masses = { 1.5f, 1.6f, 1.8f, 2.0f, 2.2f, 2.4f, 2.5f, 2.55f };
        int[] sprites = { 4, 3, 2, 1, 0, 0, 0, 0 };
        for (int level = 0; level <= 8; level++)
        {
            piece.StageLevel = level;
            piece.ApplyStage();
            int row = System.Math.Min(level, 7);
            Assert.Equal((scales[row], 0.15f, scales[row]), (piece.transform.localScale.x, piece.transform.localScale.y, piece.transform.localScale.z));
            Assert.Equal(masses[row], piece.GetComponent<Rigidbody>().mass);
            Assert.Same(piece.StageSprites[sprites[row]], piece.transform.Find("sftb").GetComponent<SpriteRenderer>().sprite);
            // The large tier starts at row 4, the same row where scale reaches 1 and the sprite
            // index reaches 0.
            Assert.Equal(row >= 4, piece.IsTierLarge);
        }
    }

    [Fact]
    public void KnockingOutAPieceOfTheAttackersOwnSideGivesNoGrowth()
    {
        StartLevel(1, 1, true);
        // hf1 knocks out hf2 on its own side: hf2 goes inactive, but hf1 stays at level 0 and its
        // sjtx particles do not play.
        Flick("Board1/hf1", 0, -1);
        Fall("Board1/hf2");
        Assert.False(Manager.PlayerPieces[2].activeSelf);
        Assert.Equal(0, Piece("Board1/hf1").StageLevel);
        Assert.False(GameObject.Find("Board1/hf1/sjtx").GetComponent<ParticleSystem>().isPlaying);
    }

    [Fact]
    public void RedKingFallingTwiceInATwoPlayerGameShowsBlueWinning()
    {
        StartLevel(1, 1, false);
        // After the first red king fall, lx1 lights and the slyh and hg effects under ztjh/lfhh
        // show; the 6.3 s wait comes before the flick on Board2.
        Flick("Board1/hfhh", 0, -1);
        Fall("Board1/hfhh");
        Assert.True(GameObject.Find("Canvas/lfmz/lx1").GetComponent<Image>().enabled);
        Assert.True(GameObject.Find("ztjh/lfhh/slyh").GetComponent<ParticleSystem>().isPlaying);
        Assert.True(GameObject.Find("ztjh/lfhh/hg").GetComponent<MeshRenderer>().enabled);
        Host.Wait(6.3f);
        Flick("Board2/hfhh", 0, -1);
        Fall("Board2/hfhh");
        // After the second fall and a frame, lx2 lights and the prompt panel shows
        // Mover.Sprites[1] in slf, while the defeat panel stays hidden.
        Host.Frame();
        Assert.True(GameObject.Find("Canvas/lfmz/lx2").GetComponent<Image>().enabled);
        Assert.True(Mover.PromptPanel.activeSelf);
        Assert.Same(Mover.Sprites[1], GameObject.Find("PromptPanel/slf").GetComponent<Image>().sprite);
        Assert.False(Mover.DefeatPanel.activeSelf);
    }

    [Fact]
    public void AdvanceStageMovesOnUntilStageThree()
    {
        StartLevel(1, 2, true);
        // From stage 2, AdvanceStage saves stage 3 at once; from stage 3 the same manager instance
        // remains and the stage stays 3.
        LevelButtons buttons = OpenVictoryScreen();
        buttons.AdvanceStage();
        Assert.Equal("{\"Chapter\":1,\"Stage\":3,\"isAi\":true}", File.ReadAllText(SavePath));
        Host.Frame();
        Assert.Equal(3, Manager.SubStage);
        buttons = OpenVictoryScreen();
        GameManager manager = Manager;
        buttons.AdvanceStage();
        Host.Frame();
        Assert.Same(manager, Manager);
        Assert.Equal(3, Manager.SubStage);
    }

    [Fact]
    public void UpgradeChapterOpensTheNextChapter()
    {
        StartLevel(4, 3, true);
        LevelButtons buttons = OpenVictoryScreen();
        // Chapter 4 stage 3 moves to chapter 5 stage 1, the sgs and xgs labels read 5 and 6, and
        // NextChapterPanel replaces the buttons' own object.
        buttons.UpgradeChapter();
        Assert.Equal("{\"Chapter\":5,\"Stage\":1,\"isAi\":true}", File.ReadAllText(SavePath));
        Assert.Equal("5", buttons.transform.Find("sgs").Find("gs").GetComponent<Text>().text);
        Assert.Equal("6", buttons.transform.Find("xgs").Find("gs").GetComponent<Text>().text);
        Assert.False(buttons.transform.Find("sgs (1)").Find("ggys").GetComponent<Image>().enabled);
        Assert.True(buttons.NextChapterPanel.activeSelf);
        Assert.False(buttons.gameObject.activeSelf);
    }

    [Fact]
    public void CompleteLevelMovesToTheNextStageOrFromStageThreeTheNextChapter()
    {
        StartLevel(2, 1, true);
        // CompleteLevel returns to scene 0, moving from (2, 1) to (2, 2) and from stage 3 to (3,
        // 1).
        OpenVictoryScreen().CompleteLevel();
        Host.Frame();
        Assert.Equal(0, SceneIndex);
        Assert.Equal((2, 2), (Manager.daguan, Manager.SubStage));
        StartLevel(2, 3, true);
        OpenVictoryScreen().CompleteLevel();
        Host.Frame();
        Assert.Equal((3, 1), (Manager.daguan, Manager.SubStage));
    }

    [Fact]
    public void VictoryButtonsLoadALevelUpToSixOrHome()
    {
        // ContinueLevel and LoadRandomScene each land in scenes 1 to 6 after a frame, and LoadHome
        // lands in scene 0.
        StartLevel(9, 1, true);
        OpenVictoryScreen().ContinueLevel();
        Host.Frame();
        Assert.InRange(SceneIndex, 1, 6);
        OpenVictoryScreen().LoadRandomScene();
        Host.Frame();
        Assert.InRange(SceneIndex, 1, 6);
        OpenVictoryScreen().LoadHome();
        Host.Frame();
        Assert.Equal(0, SceneIndex);
    }

    [Fact]
    public void ReturnToStartGoesHomeWithTheSavedProgress()
    {
        StartLevel(3, 2, true);
        Mover.DefeatPanel.SetActive(true);
        Host.Frame();
        // SubStage is still 2 right after the call; after the frame, scene 0 holds the saved (3,
        // 2, true).
        GameObject.Find("sbym").GetComponent<LevelButtons>().ReturnToStart();
        Assert.Equal(2, Manager.SubStage);
        Host.Frame();
        Assert.Equal(0, SceneIndex);
        Assert.Equal((3, 2, true), (Manager.daguan, Manager.SubStage, Manager.AiMode));
    }

    /// <summary>
    /// Activates the victory panel and lets one frame pass before returning its LevelButtons, so
    /// each test acts on a panel that has been active for a frame.
    /// </summary>
    private static LevelButtons OpenVictoryScreen()
    {
        Mover.VictoryPanel.SetActive(true);
        Host.Frame();
        return Mover.VictoryPanel.GetComponent<LevelButtons>();
    }
}
