// Stand-in for Curvy's FluffyUnderware.Curvy.Utils namespace (imported by the game; nothing in it is called).
namespace FluffyUnderware.Curvy.Utils { public static class CurvyUtility { } }
