// Stand-in for the Unity engine's UI (UnityEngine.UI): not Unity's code, a plain replacement that
// only holds the state the game's scripts set; nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
        public Sprite sprite;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }
}
