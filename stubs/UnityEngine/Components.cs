// A stand-in for Unity: the components that the game's scripts use, beside the camera and the collider.
using System;

namespace UnityEngine
{
    public class RequireComponent : Attribute
    {
        public Type type;

        // AddComponent adds it first where the object lacks it
        public RequireComponent(Type requiredComponent)
        {
            type = requiredComponent;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class CharacterController : Component
    {
    }

    public class Animation : Component
    {
        // the clip's length in seconds: a placeholder that the scene sets
        public float length;
        float end;

        public bool isPlaying => Time.time < end;

        public void Play()
        {
            end = Time.time + length;
        }
    }

    public class AudioSource : Component
    {
        /// <summary>
        /// Plays until Stop, unlike Unity, which stops at the clip's end.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("(sound: " + name + ")");
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
