// A plain stand-in for the Unity engine's UI: it keeps what is set on it for the host to show.
namespace UnityEngine.UI;

public class Text : Component
{
    public string text;
    public Color color = new Color(1, 1, 1);
}

public class Image : Component
{
    public Color color = new Color(1, 1, 1);
}
