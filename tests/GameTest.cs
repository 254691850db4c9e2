// Shared set-up: the example's scenes, a fresh save folder for each test, and a player's input
// through the engine stand-in's host. The engine's state is static, so tests run one at a time.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    private readonly string folder = Directory.CreateTempSubdirectory("game-test").FullName;

    protected GameTest()
    {
        Scenes.Register();
        Application.persistentDataPath = folder;
        Screen.width = 1080;
        Screen.height = 2280;
    }

    public void Dispose()
    {
        Directory.Delete(folder, true);
    }

    protected string SavePath
    {
        get { return Path.Combine(folder, "gamesgqs.save"); }
    }

    protected static GameManager Manager
    {
        get { return GameObject.Find("GameManager").GetComponent<GameManager>(); }
    }

    protected static WaypointMover Mover
    {
        get { return GameObject.Find("Main Camera").GetComponent<WaypointMover>(); }
    }

    protected static int SceneIndex
    {
        get { return SceneManager.GetActiveScene().buildIndex; }
    }

    protected void WriteSave(int chapter, int stage, bool ai)
    {
        File.WriteAllText(SavePath, "{\"Chapter\":" + chapter + ",\"Stage\":" + stage + ",\"isAi\":" + (ai ? "true" : "false") + "}");
    }

    protected static void Load(int buildIndex)
    {
        SceneManager.LoadScene(buildIndex);
        Host.Frame();
    }

    // A level as the game loads it, with this progress saved.
    protected void StartLevel(int chapter, int stage, bool ai)
    {
        WriteSave(chapter, stage, ai);
        Load(1);
    }

    protected static PieceHighlight Piece(string path)
    {
        return GameObject.Find(path).GetComponent<PieceHighlight>();
    }

    protected static bool Ring(GameObject piece)
    {
        return piece.transform.Find("diquan").GetComponent<SpriteRenderer>().enabled;
    }

    // A mouse event over the world point (x, z), for the level's camera looking straight down.
    protected static void Mouse(EventType type, float x, float z)
    {
        Vector3 camera = Camera.main.transform.position;
        Host.Mouse(type, 540 + (x - camera.x) * 100, 1140 + (z - camera.z) * 100);
    }

    // Presses a piece, drags by (dx, dz) and releases there.
    protected static void Flick(string path, float dx, float dz)
    {
        Vector3 at = GameObject.Find(path).transform.position;
        Mouse(EventType.MouseDown, at.x, at.z);
        Mouse(EventType.MouseDrag, at.x + dx, at.z + dz);
        Mouse(EventType.MouseUp, at.x + dx, at.z + dz);
    }

    // The physics engine reports the piece entering its board's fall trigger.
    protected static void Fall(string path)
    {
        GameObject piece = GameObject.Find(path);
        Host.Send(piece, "OnTriggerEnter", piece.transform.parent.Find("dljc").GetComponent<Collider>());
    }

    protected static string Output(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
