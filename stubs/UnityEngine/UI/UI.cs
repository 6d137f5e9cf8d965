// A stand-in for Unity's UnityEngine.UI: only the parts that the game's scripts use.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class InputField : Component
    {
        public string text;
    }

    public class Slider : Component
    {
    }
}
