// Stand-in for I2 Localization's Localize component (library stand-in; only its TermModification enum is used).
using UnityEngine;

namespace I2.Loc
{
    public class Localize : MonoBehaviour
    {
        public enum TermModification
        {
            DontModify,
            ToUpper,
            ToLower,
            ToUpperFirst,
            ToTitle,
        }
    }
}
