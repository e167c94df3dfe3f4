// Stand-in for Unity's engine (Component, Behaviour, MonoBehaviour): a plain headless replacement, not Unity itself.
namespace UnityEngine
{
    public class Component : Object
    {
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }
}
