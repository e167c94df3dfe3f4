// Stand-in for Unity's engine (UnityEngine.Object): a plain headless replacement, not Unity itself.
namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; } = "";
    }
}
