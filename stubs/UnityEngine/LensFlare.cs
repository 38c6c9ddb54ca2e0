// Stand-in for UnityEngine's LensFlare (engine stand-in; no real engine here).
namespace UnityEngine
{
    public sealed class LensFlare : Behaviour
    {
        public float brightness { get; set; } = 1f;
        public float fadeSpeed { get; set; } = 3f;
        public Color color { get; set; }
    }
}
