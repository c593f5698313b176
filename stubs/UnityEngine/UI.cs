// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI): the camera, the 2D picture and the
// UI parts the game's scripts set. Nothing is drawn. Not Unity's code.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Component
    {
        // The scene's camera.
        public static Camera main => Engine.All<Camera>().FirstOrDefault();
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class RectTransform : Component
    {
        public Vector2 anchoredPosition;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
