// Stand-in for UnityEngine's Sprite (engine stand-in; an image asset with a name and a size, no pixels).
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        public Sprite() { }
        public Sprite(string name) { this.name = name; }

        public Rect rect { get; private set; }
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f));
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;

        /// <summary>Unity's factory takes a Texture2D first; the stand-in has no textures, so only the geometry.</summary>
        public static Sprite Create(Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit };
        }
        public static Sprite Create(string name) { return new Sprite(name) { rect = new Rect(0f, 0f, 1f, 1f) }; }
    }
}
