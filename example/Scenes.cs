/*
 * The host's part: builds the game's scenes in code, as Unity would load them from its scene
 * files, with the objects the scripts look up by name, their components and inspector fields.
 * Sprites and materials are blank named placeholders. Build index 0 is the home page "yxms"; 1 to
 * 6 are the levels, one builder for all six. A level's camera looks straight down with
 * orthographicSize 11.4, so 100 pixels are one unit; its boards stand 100 units apart.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Register fills Host.Scenes with seven builders: BuildHome at index 0 and BuildLevel for Level1
/// to Level6, so all six levels share one layout. The builders create objects through Add and Ui
/// and the larger shapes through Solid, Marker, ResultScreen and Board, then store those objects in
/// the scripts' public fields. BuildLevel calls Board twice for each board, so the first call
/// builds it and the second finds it by name. Panels and result screens are built whole and then
/// deactivated, so they start hidden.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Clearing first keeps the list at seven entries if Register runs again, so build index i
        // stays scene i.
        Host.Scenes.Clear();
        Host.Scenes.Add(("yxms", BuildHome));
        for (int i = 1; i <= 6; i++)
        {
            Host.Scenes.Add(("Level" + i, BuildLevel));
        }
    }

    private static void BuildHome()
    {
        new GameObject("GameManager").AddComponent<GameManager>().AiMode = true;
        // This object has neither a Camera nor the MainCamera tag, so Camera.main finds nothing on
        // the home page.
        new GameObject("Main Camera").AddComponent<SaveManager>();
        GameObject canvas = Ui("Canvas", null, 0, 0);
        canvas.AddComponent<MainMenu>();
        canvas.AddComponent<GroupLinkButton>();
        Marker(canvas, 0, 0);
        Add("Globe", null, 0, 0, 5).AddComponent<HomePageRotator>();
        Ui("Logo", canvas, 0, 600).AddComponent<Bobber>();
        GameObject hint = Ui("StartHint", canvas, 0, -700);
        hint.AddComponent<Image>();
        hint.AddComponent<FadingImage>();
        Ui("Notice", canvas, -800, 797).AddComponent<MarqueeScroller>();
        Ui("Buttons", canvas, 200, -400).AddComponent<ScreenScaler>();
    }

    private static void BuildLevel()
    {
        GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
        manager.AiMode = true;
        GameObject camera = Add("Main Camera", null, 0, 20, 0);
        camera.tag = "MainCamera";
        // Turned 90 degrees about x, the camera looks down the y axis from height 20. In
        // ScreenPointToRay one pixel is 2 * 11.4 / 2280 = 0.01 units at the default height, so a
        // press 100 pixels right of centre starts its ray one unit to the right.
        camera.transform.eulerAngles = new Vector3(90, 0, 0);
        Camera view = camera.AddComponent<Camera>();
        view.orthographic = true;
        view.orthographicSize = 11.4f;
        WaypointMover mover = camera.AddComponent<WaypointMover>();
        // The three waypoints lie above the boards at x 0, 100 and 200, and the camera starts on
        // the first.
        mover.Waypoints = new[] { new Vector3(0, 20, 0), new Vector3(100, 20, 0), new Vector3(200, 20, 0) };
        mover.Sprites = new[] { new Sprite { name = "RedWins" }, new Sprite { name = "BlueWins" } };
        camera.AddComponent<SaveManager>();
        camera.AddComponent<RewardAdHandler>();
        camera.AddComponent<SwipeDetector>();

        GameObject canvas = Ui("Canvas", null, 0, 0);
        canvas.AddComponent<MainMenu>();
        foreach (string side in new[] { "hfmz", "lfmz" })
        {
            // There is one box per side, hfmz at x -300 and lfmz at x 300, each holding two
            // images, lx1 and lx2, that are built hidden.
            GameObject box = Ui(side, canvas, side == "hfmz" ? -300 : 300, 1000);
            Ui("lx1", box, -40, 0).AddComponent<Image>().enabled = false;
            Ui("lx2", box, 40, 0).AddComponent<Image>().enabled = false;
        }
        Ui("xzjt", canvas, -300, 1100).AddComponent<Image>();
        // Both arrays hold one entry per board, and the markers sit at x -110, 0 and 110.
        manager.StagePanels = new GameObject[3];
        mover.Markers = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            manager.StagePanels[i] = Ui("Stage" + (i + 1), canvas, 0, 0);
            mover.Markers[i] = Ui("Marker" + (i + 1), canvas, -110 + 110 * i, 300);
        }
        Marker(canvas, 0, 363);
        mover.PromptPanel = Ui("PromptPanel", canvas, 0, 0);
        Ui("slf", mover.PromptPanel, 0, 0).AddComponent<Image>();
        // It is deactivated after its child slf is added, so slf stays inactive in the hierarchy
        // until a script shows the panel.
        mover.PromptPanel.SetActive(false);
        GameObject nextChapter = Ui("NextChapterPanel", canvas, 0, 0);
        nextChapter.SetActive(false);
        mover.VictoryPanel = ResultScreen("cgym", "xyg", canvas, nextChapter);
        mover.DefeatPanel = ResultScreen("sbym", "fuhuo", canvas, nextChapter);

        GameObject celebration = Add("ztjh", null, 0, 0, 0);
        foreach (string side in new[] { "hfhh", "lfhh" })
        {
            GameObject effects = Add(side, celebration, 0, 0, 0);
            Add("slyh", effects, 0, 0, 0).AddComponent<ParticleSystem>();
            Add("hg", effects, 0, 0, 0).AddComponent<MeshRenderer>().enabled = false;
        }

        // One array of five rank sprites, sftb0 to sftb4, is shared by the PieceHighlight of every
        // piece on every board.
        Sprite[] ranks = new Sprite[5];
        for (int i = 0; i < ranks.Length; i++)
        {
            ranks[i] = new Sprite { name = "sftb" + i };
        }
        // Board builds the board whenever GameObject.Find misses it, whatever the tag. The board
        // comes from the red side only because each WFQZ call runs before the DFQZ call with the
        // same n.
        manager.PlayerPieces = Board(1, "WFQZ", ranks);
        manager.EnemyPieces = Board(1, "DFQZ", ranks);
        manager.PlayerPieces2 = Board(2, "WFQZ", ranks);
        manager.EnemyPieces2 = Board(2, "DFQZ", ranks);
        manager.PlayerPieces3 = Board(3, "WFQZ", ranks);
        manager.EnemyPieces3 = Board(3, "DFQZ", ranks);
    }

    // The victory (cgym) or defeat (sbym) screen, built off: chapter numbers, three stage seals
    // and the box that holds a StageMarker.
    private static GameObject ResultScreen(string name, string markerBox, GameObject canvas, GameObject nextChapter)
    {
        GameObject screen = Ui(name, canvas, 0, 0);
        LevelButtons buttons = screen.AddComponent<LevelButtons>();
        screen.AddComponent<LevelDisplay>();
        buttons.NextChapterPanel = nextChapter;
        // sgs and xgs each hold a Text named gs, so the two share one name and are told apart by
        // their parents.
        Ui("gs", Ui("sgs", screen, -200, 300), 0, 0).AddComponent<Text>();
        Ui("gs", Ui("xgs", screen, 200, 300), 0, 0).AddComponent<Text>();
        for (int i = 1; i <= 3; i++)
        {
            // The seals sgs (1) to sgs (3) stand at x -110, 0 and 110, each holding a hidden image
            // ggys.
            Ui("ggys", Ui("sgs (" + i + ")", screen, -220 + 110 * i, 100), 0, 0).AddComponent<Image>().enabled = false;
        }
        // Only the victory screen gets these panels: UnlockedPanel is built hidden and LockedPanel
        // is left showing. On the defeat screen both fields stay unset.
        if (name == "cgym")
        {
            buttons.UnlockedPanel = Ui("UnlockedPanel", screen, 0, -300);
            buttons.UnlockedPanel.SetActive(false);
            buttons.LockedPanel = Ui("LockedPanel", screen, 0, -300);
        }
        // The marker box, xyg on victory and fuhuo on defeat, sits at y -100 with a StageMarker at
        // its centre.
        Marker(Ui(markerBox, screen, 0, -100), 0, 0);
        screen.SetActive(false);
        return screen;
    }

    // Builds one side's pieces on board n (and, with the red side, the board itself), returning the
    // pieces, king first. Red stands at z -3, blue at z 3, at x 0, -2 and 2. PieceHighlight starts
    // disabled: GameManager enables the side to move on the current board.
    private static GameObject[] Board(int n, string tag, Sprite[] ranks)
    {
        GameObject board = GameObject.Find("Board" + n);
        if (board == null)
        {
            // For n from 1 to 3, boards stand at x 0, 100 and 200, under the camera's waypoints.
            board = Add("Board" + n, null, 100 * (n - 1), 0, 0);
            // A 10 by 14 slab centred at y -2.5 with height 1, so its top face is at y -2.
            Solid("pt", "pt", board, new Vector3(0, -2.5f, 0), new Vector3(10, 1, 14), false);
            // dljc is a 30 by 30 trigger far below the slab; Program's fall command hands this
            // collider to a piece's OnTriggerEnter.
            Solid("dljc", "dljc", board, new Vector3(0, -6, 0), new Vector3(30, 1, 30), true);
            // Four thin aijc triggers run along the slab's edges, at z ±6.9 and x ±4.9, just
            // inside the slab's half sizes of 7 and 5.
            Solid("aijc", "aijc", board, new Vector3(0, -1.9f, 6.9f), new Vector3(10, 0.6f, 0.2f), true);
            Solid("aijc", "aijc", board, new Vector3(0, -1.9f, -6.9f), new Vector3(10, 0.6f, 0.2f), true);
            Solid("aijc", "aijc", board, new Vector3(4.9f, -1.9f, 0), new Vector3(0.2f, 0.6f, 13.6f), true);
            Solid("aijc", "aijc", board, new Vector3(-4.9f, -1.9f, 0), new Vector3(0.2f, 0.6f, 13.6f), true);
            // Obstacles: the crate stands at the pieces' height, the rest lie below a shot's line.
            GameObject crate = Solid("Crate", "Untagged", board, new Vector3(3.5f, -1.9f, 0), new Vector3(0.8f, 0.6f, 0.8f), false);
            crate.AddComponent<MeshRenderer>();
            crate.AddComponent<MaterialDurability>().MaterialStages = new[] { new Material { name = "Worn" }, new Material { name = "Cracked" }, new Material { name = "Whole" } };
            Solid("Slider1", "Untagged", board, new Vector3(0, -1.71f, 4.485f), new Vector3(1, 0.2f, 0.4f), false).AddComponent<PingPongMover>();
            Solid("Slider2", "Untagged", board, new Vector3(0, -1.71f, -4.485f), new Vector3(1, 0.2f, 0.4f), false).AddComponent<PingPongMover>();
            Solid("Block", "Untagged", board, new Vector3(-3.5f, -1.6f, 0), new Vector3(0.8f, 0.2f, 0.8f), false).AddComponent<FloorClamp>();
            Solid("Spinner", "Untagged", board, new Vector3(0, -1.75f, 0), new Vector3(0.6f, 0.2f, 0.6f), false).AddComponent<OrbitRotator>();
        }
        // Red pieces are named hfhh, hf1 and hf2, and blue ones lfhh, lf1 and lf2; index 0, the
        // king, stands at x 0.
        string prefix = tag == "WFQZ" ? "hf" : "lf";
        float[] xs = { 0, -2, 2 };
        GameObject[] pieces = new GameObject[xs.Length];
        for (int i = 0; i < pieces.Length; i++)
        {
            Vector3 position = new Vector3(xs[i], -1.9f, tag == "WFQZ" ? -3 : 3);
            GameObject piece = Solid(prefix + (i == 0 ? "hh" : i.ToString()), tag, board, position, new Vector3(1, 1, 1), false);
            piece.AddComponent<Rigidbody>();
            piece.AddComponent<LineRenderer>();
            piece.AddComponent<AudioSource>();
            Add("diquan", piece, 0, 0.1f, 0).AddComponent<SpriteRenderer>();
            GameObject rank = Add("sftb", piece, 0, 0.2f, 0);
            rank.AddComponent<SpriteRenderer>();
            rank.AddComponent<ParentTagRotator>();
            Add("sjtx", piece, 0, 0, 0).AddComponent<ParticleSystem>();
            PieceHighlight highlight = piece.AddComponent<PieceHighlight>();
            highlight.StageSprites = ranks;
            highlight.enabled = false;
            pieces[i] = piece;
        }
        return pieces;
    }

    private static GameObject Add(string name, GameObject parent, float x, float y, float z)
    {
        GameObject gameObject = new GameObject(name);
        // The parent is set before localPosition, so x, y and z are relative to the parent; with
        // no parent they are world coordinates.
        gameObject.transform.SetParent(parent == null ? null : parent.transform);
        gameObject.transform.localPosition = new Vector3(x, y, z);
        return gameObject;
    }

    private static GameObject Ui(string name, GameObject parent, float x, float y)
    {
        GameObject gameObject = new GameObject(name, typeof(RectTransform));
        gameObject.transform.SetParent(parent == null ? null : parent.transform);
        gameObject.transform.localPosition = new Vector3(x, y, 0);
        return gameObject;
    }

    private static void Marker(GameObject parent, float x, float y)
    {
        GameObject marker = Ui("StageMarker", parent, x, y);
        marker.AddComponent<Image>();
        marker.AddComponent<StageMarker>();
    }

    // An object with a box collider of its scale.
    private static GameObject Solid(string name, string tag, GameObject parent, Vector3 position, Vector3 scale, bool trigger)
    {
        GameObject gameObject = Add(name, parent, position.x, position.y, position.z);
        gameObject.tag = tag;
        gameObject.transform.localScale = scale;
        // The stub collider is a box of the object's localScale, so the scale set above is also
        // its size for raycasts.
        gameObject.AddComponent<Collider>().isTrigger = trigger;
        return gameObject;
    }
}
