// Stand-in for UnityEngine's Canvas (engine stand-in; a component that marks a UI root, nothing is rendered).
namespace UnityEngine
{
    public sealed class Canvas : Behaviour { }
}
