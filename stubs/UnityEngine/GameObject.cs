// Stand-in for Unity's engine (GameObject): a plain headless replacement, not Unity itself.
namespace UnityEngine
{
    public sealed class GameObject : Object
    {
    }
}
