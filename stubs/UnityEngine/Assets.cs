// Stand-in for Unity's engine (assets: ScriptableObject, Sprite, Font, Texture2D, TextAsset, AudioClip; AudioSource): a plain headless replacement, not Unity itself.
namespace UnityEngine
{
    /// <summary>An asset of the game's own (made with new here).</summary>
    public class ScriptableObject : Object { }

    /// <summary>Blank placeholder: nothing is drawn here.</summary>
    public class Sprite : Object { }
    public class Font : Object { }
    public class Texture2D : Object { }
    public class AudioClip : Object { }

    public class TextAsset : Object
    {
        readonly string content = "";
        public TextAsset() { }
        public TextAsset(string text) { content = text; }
        public string text { get { return content; } }
    }

    /// <summary>Plays nothing; keeps what it was given.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public void Play() { }
        public void PlayOneShot(AudioClip clip) { }
    }
}
