// Stand-in for Unity's engine (Transform, RectTransform): a plain headless replacement, not Unity itself.
namespace UnityEngine
{
    public class Transform : Component
    {
    }

    public class RectTransform : Transform
    {
    }
}
