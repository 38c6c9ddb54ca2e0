// Stand-in for UnityEngine's Sprite (engine stand-in; an image asset with a name, no pixels).
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        // Unity's factory takes a texture; the stand-in has none, so only a name.
        public static Sprite Create(string name) => new Sprite { name = name };
    }
}
