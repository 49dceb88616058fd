// Stand-in for the Unity engine's UI (no registry serves it): no screen, so these keep what they are told.
namespace UnityEngine.UI
{
    /// <summary>
    /// These fields just hold values; Unity's Image and Text redraw when set.
    /// </summary>
    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Text : Component
    {
        public string text;
        public Color color;
    }
}
