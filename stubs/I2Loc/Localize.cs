// Stand-in for I2 Localization's Localize component (only its TermModification enum is used).
namespace I2.Loc
{
    public class Localize : UnityEngine.MonoBehaviour { public enum TermModification { DontModify, ToUpper, ToLower, ToUpperFirst, ToTitle } }
}
