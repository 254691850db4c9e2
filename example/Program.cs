/*
 * The example host: does Unity's part for a player. It registers the scenes, loads the home page
 * and reads commands from standard input, one a line (see the README), echoing each as "> line".
 * What the scripts log is printed as it comes. End of input ends the program.
 */
using System;
using System.Linq;
using System.Reflection;
using Object = UnityEngine.Object;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Main sets Screen.width and Screen.height when given two integers, registers the scene builders,
/// asks for build index 0 and runs one Host frame so that scene is built and started before any
/// command is read. Run turns a command word into a call on the stub engine: click invokes a method
/// by reflection on every script of an object, press, drag and release go to Host.Mouse, wait
/// advances frames, and fall and hit deliver physics messages through Host.Send. Find reports a
/// missing object with a "? " line and returns null, which every command checks before acting, and
/// Main catches whatever a command throws.
/// </summary>
public static class Program
{
    // Optional arguments: the screen's width and height in pixels (1080 x 2280 by default).
    public static void Main(string[] args)
    {
        if (args.Length == 2)
        {
            Screen.width = int.Parse(args[0]);
            Screen.height = int.Parse(args[1]);
        }
        Scenes.Register();
        SceneManager.LoadScene(0);
        Host.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            // At most two parts come back: the command word and the rest of the line, which Run
            // splits again as it needs. A blank line leaves words empty, so words[0] throws and
            // the catch below reports it instead of ending the loop.
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                Run(words[0], words.Length > 1 ? words[1] : "");
            }
            catch (Exception e)
            {
                Console.WriteLine("? " + e.Message);
            }
        }
    }

    private static void Run(string command, string rest)
    {
        string[] args = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (command)
        {
            case "click":
                // The last space splits rest into an object name and a method name: "Canvas Play"
                // gives split 6, the object "Canvas" and the method "Play". Without a space split
                // is -1, the name is empty and all of rest is the method.
                int split = rest.LastIndexOf(' ');
                GameObject button = Find(rest.Substring(0, Math.Max(split, 0)));
                foreach (MonoBehaviour script in button == null ? new MonoBehaviour[0] : button.GetComponents<MonoBehaviour>())
                {
                    // Type.EmptyTypes matches only a public method taking no arguments; a script
                    // without one gives null and is skipped.
                    MethodInfo method = script.GetType().GetMethod(rest.Substring(split + 1), Type.EmptyTypes);
                    try
                    {
                        method?.Invoke(script, null);
                    }
                    catch (TargetInvocationException e)
                    {
                        // A throwing script is logged as an error, and the remaining scripts on
                        // the object still run.
                        Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
                    }
                }
                break;
            case "press":
            case "drag":
            case "release":
                EventType type = command == "press" ? EventType.MouseDown : command == "drag" ? EventType.MouseDrag : EventType.MouseUp;
                Host.Mouse(type, float.Parse(args[0]), float.Parse(args[1]));
                break;
            case "wait":
                Host.Wait(float.Parse(args[0]));
                break;
            case "fall":
                GameObject piece = Find(rest);
                if (piece != null)
                {
                    // The collider passed is the dljc child of the piece's parent, so the piece
                    // must sit on a board built by Scenes. Only the piece's own scripts receive
                    // the message.
                    Host.Send(piece, "OnTriggerEnter", piece.transform.parent.Find("dljc").GetComponent<Collider>());
                }
                break;
            case "hit":
                GameObject body = Find(args[0]);
                GameObject other = Find(args[1]);
                if (body != null && other != null)
                {
                    Host.Send(body, "OnCollisionEnter", new Collision(other));
                }
                break;
            case "show":
                if (rest == "")
                {
                    Scene scene = SceneManager.GetActiveScene();
                    Console.WriteLine("scene " + scene.name + " (" + scene.buildIndex + ")");
                    foreach (Transform transform in Object.FindObjectsOfType<Transform>())
                    {
                        Console.WriteLine("  " + PathOf(transform));
                    }
                }
                else if (Find(rest) != null)
                {
                    Show(Find(rest));
                }
                break;
            default:
                Console.WriteLine("? commands: click, press, drag, release, wait, fall, hit, show");
                break;
        }
    }

    private static GameObject Find(string name)
    {
        GameObject found = GameObject.Find(name);
        if (found == null)
        {
            Console.WriteLine("? no active object " + name);
        }
        return found;
    }

    private static void Show(GameObject gameObject)
    {
        Transform transform = gameObject.transform;
        Console.WriteLine(PathOf(transform) + " tag=" + gameObject.tag + " position=" + transform.position + " eulerAngles=" + transform.eulerAngles + " localScale=" + transform.localScale);
        // Public fields are read by reflection. The transform is skipped because the line above
        // already prints it, and a LineRenderer keeps its points private, so its second point is
        // added by hand.
        foreach (Component component in gameObject.GetComponents<Component>().Where(component => component != transform))
        {
            string state = string.Join(" ", component.GetType().GetFields().Select(field => field.Name + "=" + Describe(field.GetValue(component))));
            if (component is LineRenderer line)
            {
                state += " point1=" + line.GetPosition(1);
            }
            Console.WriteLine("  " + component.GetType().Name + ": " + state);
        }
    }

    private static string Describe(object value)
    {
        if (value is Array array)
        {
            return "[" + string.Join(", ", array.Cast<object>().Select(Describe)) + "]";
        }
        // Unity objects print by name and arrays element by element through this method, so a
        // Sprite[] shows as [sftb0, sftb1, ...].
        return value is Object named ? named.name : value == null ? "null" : value.ToString();
    }

    private static string PathOf(Transform transform)
    {
        // Names are joined from the root down, as in Canvas/cgym/sgs (1).
        return transform.parent == null ? transform.name : PathOf(transform.parent) + "/" + transform.name;
    }
}
