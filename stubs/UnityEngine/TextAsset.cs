// Stand-in for UnityEngine's TextAsset (engine stand-in; no real engine here).
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] _bytes = new byte[0];
        public TextAsset() { }
        public TextAsset(string text) { _bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(string name, byte[] bytes) { this.name = name; _bytes = bytes; }
        public string text { get { return Encoding.UTF8.GetString(_bytes); } }
        public byte[] bytes { get { return _bytes; } }
        public override string ToString() { return text; }
    }
}
